using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    [Obfuscation]
    public class GDocsOptions : BaseAccountOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label lblAuthentification;
        private ComboBox cmbAuthType;
        private ComboBox cmbAccountType;
        private Label lblAccountType;
        private TextBox txtPassword;
        private Label lblPassword;
        private TextBox txtEmail;
        private Label lblEmail;
        private CheckBox chkConvertFiles;

        protected string Email
        {
            get { return txtEmail.Text.Trim(); }
            set { txtEmail.Text = value; }
        }

        public override bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(DisplayName))
                    return false;
                if (string.IsNullOrEmpty(Email))
                    return false;
                if (string.IsNullOrEmpty(txtPassword.Text.Trim()))
                    return false;
                if (string.IsNullOrEmpty(cmbAccountType.Text.Trim()))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Create .Net Google Docs UI control
        /// </summary>
        public GDocsOptions()
        {
            InitializeComponent();
            cmbAuthType.TextChanged += textBox_TextChanged;
            txtEmail.TextChanged += textBox_TextChanged;
            txtPassword.TextChanged += textBox_TextChanged;
            cmbAccountType.TextChanged += textBox_TextChanged;
        }

        protected override Settings CreateNewSettings()
        {
            return new GDocsSettings { AccountType = GDocAccountType.Standard };
        }

        /// <summary>
        /// Fill interface
        /// </summary>
        /// <param name="settings">an instance of <see cref="Settings"/></param>
        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;
            var gdSettings = (GDocsSettings) settings;
            DisplayName = gdSettings.Name;
            
            switch (gdSettings.AuthType)
            {
                case GoogleAuthType.OAuth2:
                    cmbAuthType.SelectedIndex = 1;
                    break;
                default:
                    cmbAuthType.SelectedIndex = 0;
                    break;
            }
            Email = gdSettings.AccessKey;
            txtPassword.Text = gdSettings.SecretKey;
            switch (gdSettings.AccountType)
            {
                case GDocAccountType.Standard:
                    cmbAccountType.SelectedIndex = 0;
                    break;
                case GDocAccountType.Free:
                    cmbAccountType.SelectedIndex = 1;
                    break;
                case GDocAccountType.Business:
                    cmbAccountType.SelectedIndex = 2;
                    break;
            }

            chkUseSSL.Checked = gdSettings.UseSSL;
            chkConvertFiles.Checked = gdSettings.ConvertGoogleDocs;

            m_skipOnChanged = false;
        }

        /// <summary>
        /// Apply changes to settings
        /// </summary>
        /// <param name="settings">an instance of <see cref="Settings"/></param>
        protected override void ApplySettings(Settings settings)
        {
            var gdSettings = (GDocsSettings) settings;
            gdSettings.Name = DisplayName;
           
            if (cmbAuthType.SelectedIndex == 0)
                gdSettings.AuthType = GoogleAuthType.ClientAuth;
            else if (cmbAuthType.SelectedIndex == 1)
                gdSettings.AuthType = GoogleAuthType.OAuth2;
            gdSettings.AccessKey = Email;
            gdSettings.SecretKey = txtPassword.Text;
            if (cmbAccountType.SelectedIndex == 0)
                gdSettings.AccountType = GDocAccountType.Standard;
            else if (cmbAccountType.SelectedIndex == 1)
                gdSettings.AccountType = GDocAccountType.Free;
            else if (cmbAccountType.SelectedIndex == 2)
                gdSettings.AccountType = GDocAccountType.Business;
            gdSettings.UseSSL = chkUseSSL.Checked;
            gdSettings.ConvertGoogleDocs = chkConvertFiles.Checked;
        }

        private void cmbAuthType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

        private void txtEmail_TextChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

        private void txtPassword_TextChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

        private void cmbAccountType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

        private void chkConvertFiles_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GDocsOptions));
            this.lblAuthentification = new System.Windows.Forms.Label();
            this.cmbAuthType = new System.Windows.Forms.ComboBox();
            this.cmbAccountType = new System.Windows.Forms.ComboBox();
            this.lblAccountType = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.chkConvertFiles = new System.Windows.Forms.CheckBox();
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
            // lnkImport
            // 
            resources.ApplyResources(this.lnkImport, "lnkImport");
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
            this.panel.Controls.Add(this.lblAuthentification);
            this.panel.Controls.Add(this.cmbAuthType);
            this.panel.Controls.Add(this.cmbAccountType);
            this.panel.Controls.Add(this.lblAccountType);
            this.panel.Controls.Add(this.txtPassword);
            this.panel.Controls.Add(this.lblPassword);
            this.panel.Controls.Add(this.txtEmail);
            this.panel.Controls.Add(this.lblEmail);
            this.panel.Controls.Add(this.chkConvertFiles);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.chkConvertFiles, 0);
            this.panel.Controls.SetChildIndex(this.lblEmail, 0);
            this.panel.Controls.SetChildIndex(this.txtEmail, 0);
            this.panel.Controls.SetChildIndex(this.lblPassword, 0);
            this.panel.Controls.SetChildIndex(this.txtPassword, 0);
            this.panel.Controls.SetChildIndex(this.lblAccountType, 0);
            this.panel.Controls.SetChildIndex(this.cmbAccountType, 0);
            this.panel.Controls.SetChildIndex(this.cmbAuthType, 0);
            this.panel.Controls.SetChildIndex(this.lblAuthentification, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            // 
            // lblAuthentification
            // 
            resources.ApplyResources(this.lblAuthentification, "lblAuthentification");
            this.lblAuthentification.Name = "lblAuthentification";
            // 
            // cmbAuthType
            // 
            resources.ApplyResources(this.cmbAuthType, "cmbAuthType");
            this.cmbAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAuthType.FormattingEnabled = true;
            this.cmbAuthType.Items.AddRange(new object[] {
            resources.GetString("cmbAuthType.Items"),
            resources.GetString("cmbAuthType.Items1")});
            this.cmbAuthType.Name = "cmbAuthType";
            this.cmbAuthType.SelectedIndexChanged += new System.EventHandler(this.cmbAuthType_SelectedIndexChanged);
            // 
            // cmbAccountType
            // 
            resources.ApplyResources(this.cmbAccountType, "cmbAccountType");
            this.cmbAccountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAccountType.FormattingEnabled = true;
            this.cmbAccountType.Items.AddRange(new object[] {
            resources.GetString("cmbAccountType.Items"),
            resources.GetString("cmbAccountType.Items1"),
            resources.GetString("cmbAccountType.Items2")});
            this.cmbAccountType.Name = "cmbAccountType";
            this.cmbAccountType.SelectedIndexChanged += new System.EventHandler(this.cmbAccountType_SelectedIndexChanged);
            // 
            // lblAccountType
            // 
            resources.ApplyResources(this.lblAccountType, "lblAccountType");
            this.lblAccountType.Name = "lblAccountType";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.TextChanged += new System.EventHandler(this.txtEmail_TextChanged);
            // 
            // lblEmail
            // 
            resources.ApplyResources(this.lblEmail, "lblEmail");
            this.lblEmail.Name = "lblEmail";
            // 
            // chkConvertFiles
            // 
            resources.ApplyResources(this.chkConvertFiles, "chkConvertFiles");
            this.chkConvertFiles.Checked = true;
            this.chkConvertFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkConvertFiles.Name = "chkConvertFiles";
            this.chkConvertFiles.UseVisualStyleBackColor = true;
            this.chkConvertFiles.CheckedChanged += new System.EventHandler(this.chkConvertFiles_CheckedChanged);
            // 
            // GDocsOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GDocsOptions";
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
