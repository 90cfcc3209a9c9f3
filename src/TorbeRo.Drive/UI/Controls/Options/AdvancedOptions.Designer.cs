using System.Drawing;

namespace TorbeRo.Drive.UI.Controls.Options
{
    partial class AdvancedOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblFileCacheDirectory;
        private System.Windows.Forms.TextBox txtFileCacheDirectory;
        private System.Windows.Forms.CheckBox chkFolderCacheRetention;
        private System.Windows.Forms.NumericUpDown numFolderCacheRetention;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.CheckBox chkADGateway;
        private System.Windows.Forms.TextBox txtEndpoint;
        private System.Windows.Forms.Label lblEndpoint;
        private Shared.Controls.WarningPrompt warningPrompt;
        private System.Windows.Forms.Panel panMasterPassword;
        private System.Windows.Forms.Label lblMasterPassword;
        private System.Windows.Forms.TextBox txtMasterPassword;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private Shared.Controls.NoteControl noteMasterPassword;
        private System.Windows.Forms.CheckBox cbxProtect;
        private System.Windows.Forms.Label lblThreadCount;
        private System.Windows.Forms.NumericUpDown numThreadCount;
        private System.Windows.Forms.CheckBox chkLimitSize;
        private InputFileSize limitCache;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedOptions));
            this.lblFileCacheDirectory = new System.Windows.Forms.Label();
            this.txtFileCacheDirectory = new System.Windows.Forms.TextBox();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.numFolderCacheRetention = new System.Windows.Forms.NumericUpDown();
            this.chkFolderCacheRetention = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.chkADGateway = new System.Windows.Forms.CheckBox();
            this.lblEndpoint = new System.Windows.Forms.Label();
            this.txtEndpoint = new System.Windows.Forms.TextBox();
            this.warningPrompt = new TorbeRo.Shared.Controls.WarningPrompt();
            this.panMasterPassword = new System.Windows.Forms.Panel();
            this.cbxProtect = new System.Windows.Forms.CheckBox();
            this.lblMasterPassword = new System.Windows.Forms.Label();
            this.txtMasterPassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.noteMasterPassword = new TorbeRo.Shared.Controls.NoteControl();
            this.lblThreadCount = new System.Windows.Forms.Label();
            this.numThreadCount = new System.Windows.Forms.NumericUpDown();
            this.limitCache = new TorbeRo.Drive.UI.Controls.Options.InputFileSize();
            this.chkLimitSize = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFolderCacheRetention)).BeginInit();
            this.panMasterPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThreadCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.chkLimitSize);
            this.panel.Controls.Add(this.limitCache);
            this.panel.Controls.Add(this.lblThreadCount);
            this.panel.Controls.Add(this.numThreadCount);
            this.panel.Controls.Add(this.panMasterPassword);
            this.panel.Controls.Add(this.txtEndpoint);
            this.panel.Controls.Add(this.lblEndpoint);
            this.panel.Controls.Add(this.btnBrowse);
            this.panel.Controls.Add(this.chkFolderCacheRetention);
            this.panel.Controls.Add(this.numFolderCacheRetention);
            this.panel.Controls.Add(this.lblSeconds);
            this.panel.Controls.Add(this.txtFileCacheDirectory);
            this.panel.Controls.Add(this.lblFileCacheDirectory);
            resources.ApplyResources(this.panel, "panel");
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            // 
            // lblFileCacheDirectory
            // 
            resources.ApplyResources(this.lblFileCacheDirectory, "lblFileCacheDirectory");
            this.lblFileCacheDirectory.Name = "lblFileCacheDirectory";
            // 
            // txtFileCacheDirectory
            // 
            resources.ApplyResources(this.txtFileCacheDirectory, "txtFileCacheDirectory");
            this.txtFileCacheDirectory.Name = "txtFileCacheDirectory";
            this.txtFileCacheDirectory.TextChanged += new System.EventHandler(this.txtFileCacheDirectory_TextChanged);
            // 
            // lblSeconds
            // 
            resources.ApplyResources(this.lblSeconds, "lblSeconds");
            this.lblSeconds.Name = "lblSeconds";
            // 
            // numFolderCacheRetention
            // 
            resources.ApplyResources(this.numFolderCacheRetention, "numFolderCacheRetention");
            this.numFolderCacheRetention.Name = "numFolderCacheRetention";
            this.numFolderCacheRetention.ValueChanged += new System.EventHandler(this.numFolderCacheRetention_ValueChanged);
            // 
            // chkFolderCacheRetention
            // 
            resources.ApplyResources(this.chkFolderCacheRetention, "chkFolderCacheRetention");
            this.chkFolderCacheRetention.Checked = true;
            this.chkFolderCacheRetention.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFolderCacheRetention.Name = "chkFolderCacheRetention";
            this.chkFolderCacheRetention.UseVisualStyleBackColor = true;
            this.chkFolderCacheRetention.CheckedChanged += new System.EventHandler(this.chkFolderCacheRetention_CheckedChanged);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // folderBrowserDialog
            // 
            resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
            // 
            // chkADGateway
            // 
            resources.ApplyResources(this.chkADGateway, "chkADGateway");
            this.chkADGateway.Name = "chkADGateway";
            this.chkADGateway.UseVisualStyleBackColor = true;
            // 
            // lblEndpoint
            // 
            resources.ApplyResources(this.lblEndpoint, "lblEndpoint");
            this.lblEndpoint.Name = "lblEndpoint";
            // 
            // txtEndpoint
            // 
            resources.ApplyResources(this.txtEndpoint, "txtEndpoint");
            this.txtEndpoint.Name = "txtEndpoint";
            this.txtEndpoint.TextChanged += new System.EventHandler(this.txtEndpoint_TextChanged);
            // 
            // warningPrompt
            // 
            resources.ApplyResources(this.warningPrompt, "warningPrompt");
            this.warningPrompt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.warningPrompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.warningPrompt.Image = global::TorbeRo.Drive.UI.Properties.Resources.warning32;
            this.warningPrompt.Name = "warningPrompt";
            // 
            // panMasterPassword
            // 
            this.panMasterPassword.Controls.Add(this.cbxProtect);
            this.panMasterPassword.Controls.Add(this.lblMasterPassword);
            this.panMasterPassword.Controls.Add(this.txtMasterPassword);
            this.panMasterPassword.Controls.Add(this.lblConfirmPassword);
            this.panMasterPassword.Controls.Add(this.txtConfirmPassword);
            this.panMasterPassword.Controls.Add(this.noteMasterPassword);
            resources.ApplyResources(this.panMasterPassword, "panMasterPassword");
            this.panMasterPassword.Name = "panMasterPassword";
            // 
            // cbxProtect
            // 
            resources.ApplyResources(this.cbxProtect, "cbxProtect");
            this.cbxProtect.Name = "cbxProtect";
            this.cbxProtect.UseVisualStyleBackColor = true;
            this.cbxProtect.CheckedChanged += new System.EventHandler(this.cbxProtect_CheckedChanged);
            // 
            // lblMasterPassword
            // 
            resources.ApplyResources(this.lblMasterPassword, "lblMasterPassword");
            this.lblMasterPassword.Name = "lblMasterPassword";
            // 
            // txtMasterPassword
            // 
            resources.ApplyResources(this.txtMasterPassword, "txtMasterPassword");
            this.txtMasterPassword.Name = "txtMasterPassword";
            this.txtMasterPassword.UseSystemPasswordChar = true;
            this.txtMasterPassword.TextChanged += new System.EventHandler(this.txtMasterPassword_TextChanged);
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.UseSystemPasswordChar = true;
            this.txtConfirmPassword.TextChanged += new System.EventHandler(this.txtConfirmPassword_TextChanged);
            // 
            // noteMasterPassword
            // 
            this.noteMasterPassword.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.noteMasterPassword, "noteMasterPassword");
            this.noteMasterPassword.Name = "noteMasterPassword";
            this.noteMasterPassword.TabStop = false;
            // 
            // lblThreadCount
            // 
            resources.ApplyResources(this.lblThreadCount, "lblThreadCount");
            this.lblThreadCount.Name = "lblThreadCount";
            // 
            // numThreadCount
            // 
            resources.ApplyResources(this.numThreadCount, "numThreadCount");
            this.numThreadCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numThreadCount.Name = "numThreadCount";
            this.numThreadCount.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numThreadCount.ValueChanged += new System.EventHandler(this.numThreadCount_ValueChanged);
            // 
            // limitCache
            // 
            resources.ApplyResources(this.limitCache, "limitCache");
            this.limitCache.Name = "limitCache";
            this.limitCache.Bytes = ((long)(1073741824));
            this.limitCache.Changed += new System.EventHandler(this.limitCache_Changed);
            // 
            // chkLimitSize
            // 
            resources.ApplyResources(this.chkLimitSize, "chkLimitSize");
            this.chkLimitSize.Name = "chkLimitSize";
            this.chkLimitSize.UseVisualStyleBackColor = true;
            this.chkLimitSize.CheckedChanged += new System.EventHandler(this.chkLimitSize_CheckedChanged);
            // 
            // AdvancedOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AdvancedOptions";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFolderCacheRetention)).EndInit();
            this.panMasterPassword.ResumeLayout(false);
            this.panMasterPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThreadCount)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
