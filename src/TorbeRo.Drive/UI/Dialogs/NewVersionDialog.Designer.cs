namespace TorbeRo.Drive.UI.Dialogs
{
    using System;
    using System.Windows.Forms;

    public partial class NewVersionDialog : MessageBoxDontAskAgain
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label whatsNewMessage;
        private System.Windows.Forms.Label whatsNew;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewVersionDialog));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.whatsNewMessage = new System.Windows.Forms.Label();
            this.whatsNew = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            // 
            // cbxDontAskAgain
            // 
            resources.ApplyResources(this.cbxDontAskAgain, "cbxDontAskAgain");
            // 
            // whatsNewMessage
            // 
            resources.ApplyResources(this.whatsNewMessage, "whatsNewMessage");
            this.whatsNewMessage.Name = "whatsNewMessage";
            // 
            // whatsNew
            // 
            resources.ApplyResources(this.whatsNew, "whatsNew");
            this.whatsNew.Name = "whatsNew";
            // 
            // NewVersionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.whatsNew);
            this.Controls.Add(this.whatsNewMessage);
            this.Name = "NewVersionDialog";
            this.ShowCheckBox = true;
            this.Controls.SetChildIndex(this.whatsNewMessage, 0);
            this.Controls.SetChildIndex(this.lblMessage, 0);
            this.Controls.SetChildIndex(this.btnNo, 0);
            this.Controls.SetChildIndex(this.btnYes, 0);
            this.Controls.SetChildIndex(this.cbxDontAskAgain, 0);
            this.Controls.SetChildIndex(this.whatsNew, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// What's New message setter
        /// </summary>
        public void SetDetail(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                whatsNew.Visible = false;
                whatsNewMessage.Visible = false;
                return;
            }


            whatsNewMessage.Text = value;
            whatsNew.Visible = true;
            whatsNewMessage.Visible = true;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public NewVersionDialog()
        {
            InitializeComponent();
            MyInitializeComponent();
            Message = string.Format(Properties.Resources.strNewVersionDownload, global::AppContext.ProductName);
        }

        /// <summary>
        /// Show New Version Dialog
        /// </summary>
        /// <param name="owner">Dialog owner</param>
        /// <param name="showCheckBox">Show "don't ask again" check box</param>
        /// <param name="dontAskAgain">State of the "don't ask again" check box</param>
        /// <param name="whatsNew">What's new</param>
        public static DialogResult ShowVersionDialog(IWin32Window owner, bool showCheckBox, out bool dontAskAgain, string whatsNew)
        {
            using (var yesNoDialog = new NewVersionDialog())
            {
                yesNoDialog.ShowCheckBox = showCheckBox;
                yesNoDialog.SetDetail(whatsNew);
                var result = yesNoDialog.ShowDialog(owner);
                dontAskAgain = yesNoDialog.DontAskAgain;
                return result;
            }
        }

        /// <summary>
        /// Show New Version Dialog in the taskbar, centered on screen
        /// </summary>
        /// <param name="showCheckBox">Show "don't ask again" check box</param>
        /// <param name="dontAskAgain">State of the "don't ask again" check box</param>
        /// <param name="whatsNew">What's new</param>
        public static DialogResult ShowVersionDialogCentered(bool showCheckBox, out bool dontAskAgain, string whatsNew)
        {
            using (var yesNoDialog = new NewVersionDialog())
            {
                yesNoDialog.ShowCheckBox = showCheckBox;
                yesNoDialog.SetDetail(whatsNew);
                yesNoDialog.ShowInTaskbar = true;
                yesNoDialog.StartPosition = FormStartPosition.CenterScreen;
                var result = yesNoDialog.ShowDialog();
                dontAskAgain = yesNoDialog.DontAskAgain;
                return result;
            }
        }
    }
}
