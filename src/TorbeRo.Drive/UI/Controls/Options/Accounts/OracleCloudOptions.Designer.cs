using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Properties;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public partial class OracleCloudOptions
    {
     
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private PictureBox pictureBox1;
        private ToolTip toolTip1;
        private Panel panel1;
        private Label label38;
        private LinkLabel linkLabelOracleCloudInfo;
        private Label label39;
        private Label label40;
        private ComboBox cmbOracleCloudLocation;

        protected override void Dispose(bool p_disposing)
        {
            if (p_disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(p_disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(OracleCloudOptions));
            pictureBox1 = new PictureBox();
            toolTip1 = new ToolTip(components);
            panel1 = new Panel();
            label38 = new Label();
            linkLabelOracleCloudInfo = new LinkLabel();
            label39 = new Label();
            label40 = new Label();
            cmbOracleCloudLocation = new ComboBox();
            panelDisplayName.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((ISupportInitialize)(pictureBox1)).BeginInit();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            // 
            // cmbTenantType
            // 
            resources.ApplyResources(this.cmbTenantType, "cmbTenantType");
            // 
            // txtTenant
            // 
            resources.ApplyResources(this.txtTenant, "txtTenant");
            // 
            // cmbKeystoneVersion
            // 
            resources.ApplyResources(this.cmbKeystoneVersion, "cmbKeystoneVersion");
            // 
            // lblKeystoneVersion
            // 
            resources.ApplyResources(this.lblKeystoneVersion, "lblKeystoneVersion");
            // 
            // txtProject
            // 
            resources.ApplyResources(this.txtProject, "txtProject");
            // 
            // cmbDomainType
            // 
            resources.ApplyResources(this.cmbDomainType, "cmbDomainType");
            // 
            // cmbProjectType
            // 
            resources.ApplyResources(this.cmbProjectType, "cmbProjectType");
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            // 
            // chkUseInternalUrls
            // 
            resources.ApplyResources(this.chkUseInternalUrls, "chkUseInternalUrls");
            // 
            // chkUseScope
            // 
            resources.ApplyResources(this.chkUseScope, "chkUseScope");
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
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
            // panel
            // 
            this.panel.Controls.Add(this.label40);
            this.panel.Controls.Add(this.cmbOracleCloudLocation);
            this.panel.Controls.Add(panel1);
            this.panel.Controls.Add(this.pictureBox1);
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
            this.panel.Controls.SetChildIndex(this.pictureBox1, 0);
            this.panel.Controls.SetChildIndex(panel1, 0);
            this.panel.Controls.SetChildIndex(this.cmbOracleCloudLocation, 0);
            this.panel.Controls.SetChildIndex(this.label40, 0);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::TorbeRo.Drive.UI.Properties.Resources.tooltipQuestion;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(234, 255, 204);
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(label38);
            panel1.Controls.Add(linkLabelOracleCloudInfo);
            panel1.Controls.Add(label39);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // label38
            // 
            resources.ApplyResources(label38, "label38");
            label38.Name = "label38";
            // 
            // linkLabelOracleCloudInfo
            // 
            resources.ApplyResources(this.linkLabelOracleCloudInfo, "linkLabelOracleCloudInfo");
            this.linkLabelOracleCloudInfo.Name = "linkLabelOracleCloudInfo";
            this.linkLabelOracleCloudInfo.TabStop = true;
            this.linkLabelOracleCloudInfo.UseCompatibleTextRendering = true;
            this.linkLabelOracleCloudInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkOracleCloudInfo_LinkClicked);
            // 
            // label39
            // 
            resources.ApplyResources(label39, "label39");
            label39.Name = "label39";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // cmbOracleCloudLocation
            // 
            this.cmbOracleCloudLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbOracleCloudLocation.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOracleCloudLocation, "cmbOracleCloudLocation");
            this.cmbOracleCloudLocation.Name = "cmbOracleCloudLocation";
            this.cmbOracleCloudLocation.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // OracleCloudOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "OracleCloudOptions";
            panelDisplayName.ResumeLayout(false);
            panelDisplayName.PerformLayout();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((ISupportInitialize)(pictureBox1)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
