using System.ComponentModel;
using TorbeRo.Drive.UI.Properties;
using Localization;

namespace TorbeRo.Drive.UI.Dialogs
{
    public class BrowseFolderMBS : BrowseFolder
    {
        public BrowseFolderMBS()
        {
            // Runs after the base constructor, so the base tree and buttons exist before their
            // resources are reapplied here.
            InitializeComponent();
        }

        /// <summary>
        /// Shows only the given root, and fills the tree only when a path is given; with no path it
        /// is left unfilled.
        /// </summary>
        public override void SetCloudInstance(CloudAccount instance, BucketInfo root, string path)
        {
            browserTree.SetVisibleRoot(root);
            if (!string.IsNullOrEmpty(path))
                browserTree.Fill(root, path);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(BrowseFolderMBS));
            ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, StringTable.Entry72());
            //
            // btnOK
            //
            resources.ApplyResources(this.btnOK, StringTable.Entry73());
            //
            // bottomLine
            //
            resources.ApplyResources(this.bottomLine, StringTable.Entry74());
            //
            // ButtonsPanel
            //
            resources.ApplyResources(this.ButtonsPanel, StringTable.Entry75());
            //
            // BrowseFolderMBS
            //
            resources.ApplyResources(this, StringTable.Entry14());
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = StringTable.Entry78();
            ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
