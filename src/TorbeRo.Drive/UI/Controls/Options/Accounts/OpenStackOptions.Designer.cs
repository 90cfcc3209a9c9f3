using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public partial class OpenStackOptions
    {
        private bool m_authServiceRawMode = false;

        protected System.Windows.Forms.TextBox txtAuthService;
        protected System.Windows.Forms.TextBox txtApiKey;
        protected System.Windows.Forms.Label lblApiKey;
        protected System.Windows.Forms.TextBox txtUserName;
        protected System.Windows.Forms.Label lblUserName;
        protected System.Windows.Forms.Label lblAuthService;
        protected System.Windows.Forms.ComboBox cmbTenantType;
        protected System.Windows.Forms.TextBox txtTenant;
        protected System.Windows.Forms.ComboBox cmbKeystoneVersion;
        protected System.Windows.Forms.Label lblKeystoneVersion;
        protected System.Windows.Forms.TextBox txtProject;
        protected System.Windows.Forms.ComboBox cmbDomainType;
        protected System.Windows.Forms.ComboBox cmbProjectType;
        protected System.Windows.Forms.TextBox txtDomain;
        protected System.Windows.Forms.CheckBox chkUseInternalUrls;
        protected System.Windows.Forms.CheckBox chkUseScope;


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenStackOptions));
            this.txtAuthService = new System.Windows.Forms.TextBox();
            this.txtApiKey = new System.Windows.Forms.TextBox();
            this.lblApiKey = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblAuthService = new System.Windows.Forms.Label();
            this.cmbTenantType = new System.Windows.Forms.ComboBox();
            this.txtTenant = new System.Windows.Forms.TextBox();
            this.cmbKeystoneVersion = new System.Windows.Forms.ComboBox();
            this.lblKeystoneVersion = new System.Windows.Forms.Label();
            this.txtProject = new System.Windows.Forms.TextBox();
            this.cmbDomainType = new System.Windows.Forms.ComboBox();
            this.cmbProjectType = new System.Windows.Forms.ComboBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.chkUseInternalUrls = new System.Windows.Forms.CheckBox();
            this.chkUseScope = new System.Windows.Forms.CheckBox();
            this.panelDisplayName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            // 
            // lnkProxySettings
            // 
            resources.ApplyResources(this.lnkProxySettings, "lnkProxySettings");
            // 
            // lnkTestCertificate
            // 
            resources.ApplyResources(this.lnkTestCertificate, "lnkTestCertificate");
            // 
            // chkUseSSL
            // 
            resources.ApplyResources(this.chkUseSSL, "chkUseSSL");
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.txtProject);
            this.panel.Controls.Add(this.cmbDomainType);
            this.panel.Controls.Add(this.cmbProjectType);
            this.panel.Controls.Add(this.txtDomain);
            this.panel.Controls.Add(this.chkUseInternalUrls);
            this.panel.Controls.Add(this.cmbKeystoneVersion);
            this.panel.Controls.Add(this.lblKeystoneVersion);
            this.panel.Controls.Add(this.cmbTenantType);
            this.panel.Controls.Add(this.txtTenant);
            this.panel.Controls.Add(this.txtAuthService);
            this.panel.Controls.Add(this.txtApiKey);
            this.panel.Controls.Add(this.lblApiKey);
            this.panel.Controls.Add(this.txtUserName);
            this.panel.Controls.Add(this.lblUserName);
            this.panel.Controls.Add(this.lblAuthService);
            this.panel.Controls.Add(this.chkUseScope);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.SetChildIndex(this.chkUseScope, 0);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.lblAuthService, 0);
            this.panel.Controls.SetChildIndex(this.lblUserName, 0);
            this.panel.Controls.SetChildIndex(this.txtUserName, 0);
            this.panel.Controls.SetChildIndex(this.lblApiKey, 0);
            this.panel.Controls.SetChildIndex(this.txtApiKey, 0);
            this.panel.Controls.SetChildIndex(this.txtAuthService, 0);
            this.panel.Controls.SetChildIndex(this.txtTenant, 0);
            this.panel.Controls.SetChildIndex(this.cmbTenantType, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            this.panel.Controls.SetChildIndex(this.lblKeystoneVersion, 0);
            this.panel.Controls.SetChildIndex(this.cmbKeystoneVersion, 0);
            this.panel.Controls.SetChildIndex(this.chkUseInternalUrls, 0);
            this.panel.Controls.SetChildIndex(this.txtDomain, 0);
            this.panel.Controls.SetChildIndex(this.cmbProjectType, 0);
            this.panel.Controls.SetChildIndex(this.cmbDomainType, 0);
            this.panel.Controls.SetChildIndex(this.txtProject, 0);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            // 
            // txtAuthService
            // 
            resources.ApplyResources(this.txtAuthService, "txtAuthService");
            this.txtAuthService.Name = "txtAuthService";
            this.txtAuthService.TextChanged += new System.EventHandler(this.txtAuthService_TextChanged);
            // 
            // txtApiKey
            // 
            resources.ApplyResources(this.txtApiKey, "txtApiKey");
            this.txtApiKey.Name = "txtApiKey";
            this.txtApiKey.TextChanged += new System.EventHandler(this.txtApiKey_TextChanged);
            // 
            // lblApiKey
            // 
            resources.ApplyResources(this.lblApiKey, "lblApiKey");
            this.lblApiKey.Name = "lblApiKey";
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblAuthService
            // 
            resources.ApplyResources(this.lblAuthService, "lblAuthService");
            this.lblAuthService.Name = "lblAuthService";
            // 
            // cmbTenantType
            // 
            this.cmbTenantType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTenantType.FormattingEnabled = true;
            this.cmbTenantType.Items.AddRange(new object[] {
            resources.GetString("cmbTenantType.Items"),
            resources.GetString("cmbTenantType.Items1")});
            resources.ApplyResources(this.cmbTenantType, "cmbTenantType");
            this.cmbTenantType.Name = "cmbTenantType";
            this.cmbTenantType.SelectedIndexChanged += new System.EventHandler(this.cmbTenantType_SelectedIndexChanged);
            // 
            // txtTenant
            // 
            resources.ApplyResources(this.txtTenant, "txtTenant");
            this.txtTenant.Name = "txtTenant";
            this.txtTenant.TextChanged += new System.EventHandler(this.txtTenant_TextChanged);
            // 
            // cmbKeystoneVersion
            // 
            this.cmbKeystoneVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKeystoneVersion.FormattingEnabled = true;
            this.cmbKeystoneVersion.Items.AddRange(new object[] {
            resources.GetString("cmbKeystoneVersion.Items"),
            resources.GetString("cmbKeystoneVersion.Items1"),
            resources.GetString("cmbKeystoneVersion.Items2")});
            resources.ApplyResources(this.cmbKeystoneVersion, "cmbKeystoneVersion");
            this.cmbKeystoneVersion.Name = "cmbKeystoneVersion";
            this.cmbKeystoneVersion.SelectedIndexChanged += new System.EventHandler(this.cmbKeystoneVersion_SelectedIndexChanged);
            // 
            // lblKeystoneVersion
            // 
            resources.ApplyResources(this.lblKeystoneVersion, "lblKeystoneVersion");
            this.lblKeystoneVersion.Name = "lblKeystoneVersion";
            // 
            // txtProject
            // 
            resources.ApplyResources(this.txtProject, "txtProject");
            this.txtProject.Name = "txtProject";
            this.txtProject.TextChanged += new System.EventHandler(this.txtProject_TextChanged);
            // 
            // cmbDomainType
            // 
            this.cmbDomainType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDomainType.FormattingEnabled = true;
            this.cmbDomainType.Items.AddRange(new object[] {
            resources.GetString("cmbDomainType.Items"),
            resources.GetString("cmbDomainType.Items1")});
            resources.ApplyResources(this.cmbDomainType, "cmbDomainType");
            this.cmbDomainType.Name = "cmbDomainType";
            this.cmbDomainType.SelectedIndexChanged += new System.EventHandler(this.cmbDomainType_SelectedIndexChanged);
            // 
            // cmbProjectType
            // 
            this.cmbProjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProjectType.FormattingEnabled = true;
            this.cmbProjectType.Items.AddRange(new object[] {
            resources.GetString("cmbProjectType.Items"),
            resources.GetString("cmbProjectType.Items1")});
            resources.ApplyResources(this.cmbProjectType, "cmbProjectType");
            this.cmbProjectType.Name = "cmbProjectType";
            this.cmbProjectType.SelectedIndexChanged += new System.EventHandler(this.cmbProjectType_SelectedIndexChanged);
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.TextChanged += new System.EventHandler(this.txtDomain_TextChanged);
            // 
            // chkUseInternalUrls
            // 
            resources.ApplyResources(this.chkUseInternalUrls, "chkUseInternalUrls");
            this.chkUseInternalUrls.Name = "chkUseInternalUrls";
            this.chkUseInternalUrls.UseVisualStyleBackColor = true;
            this.chkUseInternalUrls.CheckedChanged += new System.EventHandler(this.chkUseInternalUrls_CheckedChanged);
            // 
            // chkUseScope
            // 
            resources.ApplyResources(this.chkUseScope, "chkUseScope");
            this.chkUseScope.Name = "chkUseScope";
            this.chkUseScope.UseVisualStyleBackColor = true;
            this.chkUseScope.CheckedChanged += new System.EventHandler(this.chkUseScope_CheckedChanged);
            // 
            // OpenStackOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "OpenStackOptions";
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
