/*
 * A dialog that shows a BrowserTree of an account's folders and returns the path and folder the
 * user picks. Each SetCloudInstance overload turns its folder argument into a path string and
 * fills the tree from a root, usually the account's root folder. The OK button is enabled only
 * while the tree reports its selection valid.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Shared.Controls;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    [Obfuscation]
    public class BrowseFolder : BaseDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        protected Label lblDescription;
        protected Label line;
        protected PictureBox pictureBox;
        protected BrowserTree browserTree;

        #region Properties

        public BrowseFolder()
        {
            InitializeComponent();

            // The tree gets its messages and product name here, and an access-denied result when
            // listing buckets is reported with its own message.
            browserTree.StrRetrievingData = Resources.strRetrievingData;
            browserTree.StrProductName = AppContext.GetProductName();
            browserTree.ShowListBucketsAccessDeniedError = true;
            browserTree.ListBucketsAccessDeniedErrorMessage = Resources.strListBucketsAccessDenied;
            browserTree.SelectedPathChanged += browserTree_SelectedPathChanged;
        }

        void browserTree_SelectedPathChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = browserTree.Valid;
        }

        /// <summary>
        /// Allows the user to browse for a root location and folder.  The root location
        /// is the account, while the folder is the relative location
        /// inside of the account where the user wishes to browse.
        /// </summary>
        public virtual void SetCloudInstance(CloudAccount instance, string path)
        {
            browserTree.Fill(instance.GetRootFolder(), path);
        }

        public virtual void SetCloudInstance(CloudAccount instance, BucketInfo folder)
        {
            // An empty path is used when folder is null; otherwise folder must be a
            // CloudFolderNode or the cast throws an InvalidCastException.
            var path = folder == null ? string.Empty : ((CloudFolderNode)folder).GetPath();
            browserTree.Fill(instance.GetRootFolder(), path);
        }

        /// <summary>
        /// Fills from the given root rather than the account's root folder, so instance is not
        /// read; a null path becomes empty.
        /// </summary>
        public virtual void SetCloudInstance(CloudAccount instance, BucketInfo root, string path)
        {
            if (path == null)
                path = string.Empty;            
            browserTree.Fill(root, path);
        }

        public virtual void SetCloudInstance(CloudAccount instance, BrowserNode folder)
        {
            string path = folder == null ? string.Empty : folder.GetPath();
            browserTree.Fill(instance.GetRootFolder(), path);
        }

        #endregion

        public string SelectedPath
        {
            get { return browserTree.SelectedPath; }
        }

        public BucketInfo SelectedFolder
        {
            get { return browserTree.SelectedFolder; }
        }

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control moved to index 0 goes in front of those moved before it, so browserTree
        /// ends frontmost and ButtonsPanel backmost among them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowseFolder));
            this.lblDescription = new Label();
            this.line = new Label();
            this.pictureBox = new PictureBox();
            this.browserTree = new BrowserTree();
            this.ButtonsPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // line
            // 
            resources.ApplyResources(this.line, "line");
            this.line.BorderStyle = BorderStyle.Fixed3D;
            this.line.Name = "line";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Resources.options32;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // browserTree
            // 
            resources.ApplyResources(this.browserTree, "browserTree");
            this.browserTree.Name = "browserTree";
            this.browserTree.SelectedFolder = null;
            this.browserTree.SelectedPath = "";
            // 
            // BrowseFolder
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.browserTree);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.line);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "BrowseFolder";
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.line, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.browserTree, 0);
            this.ButtonsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
