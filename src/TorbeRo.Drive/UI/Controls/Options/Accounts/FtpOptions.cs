/*
 * A Windows Forms options page for an FTP account that moves the name, server, user name, password
 * and the passive, SSL and keep-alive choices between its controls and an FtpSettings object. Init
 * fills the controls from settings, and ApplySettings writes them back, trimming text. Every edit
 * to a text box or check box calls OnChanged. IsValid reports whether all four text fields hold
 * non-blank text.
 */
namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    using TorbeRo.Client.Options;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Extends BaseAccountOptions, which supplies txtName, chkUseSSL, the panels and
    /// m_skipOnChanged, and which calls the overrides below.
    /// </summary>
    public class FtpOptions : BaseAccountOptions
    {
        private IContainer components;
        private CheckBox chkIsActive;
        private CheckBox chkKeepAlive;
        private CheckBox chkUsePassive;
        private TextBox txtServer;
        private Label lblServer;
        private TextBox txtPassword;
        private Label lblPassword;
        private TextBox txtUserName;
        private Label lblUserName;

        public FtpOptions()
        {
            this.InitializeComponent();
            // Server, user name and password also get their own designer handlers, so each edit to
            // them reaches OnChanged through two handlers; txtName gets only this one.
            this.txtName.TextChanged += new EventHandler(this.overlay_TextChanged);
            this.txtServer.TextChanged += new EventHandler(this.overlay_TextChanged);
            this.txtUserName.TextChanged += new EventHandler(this.overlay_TextChanged);
            this.txtPassword.TextChanged += new EventHandler(this.overlay_TextChanged);
        }

        private void chkIsActive_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void chkUsePassive_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void chkKeepAlive_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// ApplySettings and Init cast to FtpSettings, so the object made here fits both.
        /// </summary>
        protected override Settings CreateNewSettings()
        {
            return new FtpSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer created container-owned components.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the base panels is suspended before the new controls are added and placed,
        /// then resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkIsActive = new CheckBox();
            this.chkKeepAlive = new CheckBox();
            this.chkUsePassive = new CheckBox();
            this.txtServer = new TextBox();
            this.lblServer = new Label();
            this.txtPassword = new TextBox();
            this.lblPassword = new Label();
            this.txtUserName = new TextBox();
            this.lblUserName = new Label();
            this.panelDisplayName.SuspendLayout();
            ((ISupportInitialize)this.pictureBox).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            base.SuspendLayout();
            this.btnTest.Location = new System.Drawing.Point(0xed, 0xe1);
            this.lnkProxySettings.Location = new System.Drawing.Point(210, 0x105);
            this.lnkTestCertificate.Location = new System.Drawing.Point(210, 0xc6);
            this.chkUseSSL.Location = new System.Drawing.Point(0x6b, 0xc4);
            this.panel.Controls.Add(this.chkIsActive);
            this.panel.Controls.Add(this.chkKeepAlive);
            this.panel.Controls.Add(this.chkUsePassive);
            this.panel.Controls.Add(this.txtServer);
            this.panel.Controls.Add(this.lblServer);
            this.panel.Controls.Add(this.txtPassword);
            this.panel.Controls.Add(this.lblPassword);
            this.panel.Controls.Add(this.txtUserName);
            this.panel.Controls.Add(this.lblUserName);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            this.panel.Controls.SetChildIndex(this.lblUserName, 0);
            this.panel.Controls.SetChildIndex(this.txtUserName, 0);
            this.panel.Controls.SetChildIndex(this.lblPassword, 0);
            this.panel.Controls.SetChildIndex(this.txtPassword, 0);
            this.panel.Controls.SetChildIndex(this.lblServer, 0);
            this.panel.Controls.SetChildIndex(this.txtServer, 0);
            this.panel.Controls.SetChildIndex(this.chkUsePassive, 0);
            this.panel.Controls.SetChildIndex(this.chkKeepAlive, 0);
            this.panel.Controls.SetChildIndex(this.chkIsActive, 0);
            this.chkIsActive.AutoSize = true;
            this.chkIsActive.ImeMode = ImeMode.NoControl;
            this.chkIsActive.Location = new System.Drawing.Point(13, 0x95);
            this.chkIsActive.Name = Localization.StringTable.Entry162();
            this.chkIsActive.Size = new System.Drawing.Size(0x7b, 0x11);
            this.chkIsActive.TabIndex = 0x20;
            this.chkIsActive.Text = Localization.StringTable.Entry163();
            this.chkIsActive.UseVisualStyleBackColor = true;
            this.chkIsActive.CheckedChanged += new EventHandler(this.chkIsActive_CheckedChanged);
            this.chkKeepAlive.AutoSize = true;
            this.chkKeepAlive.ImeMode = ImeMode.NoControl;
            this.chkKeepAlive.Location = new System.Drawing.Point(13, 0xc3);
            this.chkKeepAlive.Name = Localization.StringTable.Entry164();
            this.chkKeepAlive.Size = new System.Drawing.Size(0x4c, 0x11);
            this.chkKeepAlive.TabIndex = 0x1f;
            this.chkKeepAlive.Text = Localization.StringTable.Entry165();
            this.chkKeepAlive.UseVisualStyleBackColor = true;
            this.chkKeepAlive.CheckedChanged += new EventHandler(this.chkKeepAlive_CheckedChanged);
            this.chkUsePassive.AutoSize = true;
            this.chkUsePassive.ImeMode = ImeMode.NoControl;
            this.chkUsePassive.Location = new System.Drawing.Point(13, 172);
            this.chkUsePassive.Name = Localization.StringTable.Entry166();
            this.chkUsePassive.Size = new System.Drawing.Size(0xac, 0x11);
            this.chkUsePassive.TabIndex = 30;
            this.chkUsePassive.Text = Localization.StringTable.Entry167();
            this.chkUsePassive.UseVisualStyleBackColor = true;
            this.chkUsePassive.CheckedChanged += new EventHandler(this.chkUsePassive_CheckedChanged);
            this.txtServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtServer.Location = new System.Drawing.Point(0x5d, 0x43);
            this.txtServer.Name = Localization.StringTable.Entry168();
            this.txtServer.Size = new System.Drawing.Size(0xf5, 20);
            this.txtServer.TabIndex = 0x19;
            this.txtServer.TextChanged += new EventHandler(this.txtServer_TextChanged);
            this.lblServer.AutoSize = true;
            this.lblServer.ImeMode = ImeMode.NoControl;
            this.lblServer.Location = new System.Drawing.Point(10, 70);
            this.lblServer.Name = Localization.StringTable.Entry169();
            this.lblServer.Size = new System.Drawing.Size(0x30, 13);
            this.lblServer.TabIndex = 0x18;
            this.lblServer.Text = Localization.StringTable.Entry170();
            this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassword.Location = new System.Drawing.Point(0x5d, 0x7a);
            this.txtPassword.Name = Localization.StringTable.Entry33();
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(0xf5, 20);
            this.txtPassword.TabIndex = 0x1d;
            this.txtPassword.TextChanged += new EventHandler(this.txtPassword_TextChanged);
            this.lblPassword.AutoSize = true;
            this.lblPassword.ImeMode = ImeMode.NoControl;
            this.lblPassword.Location = new System.Drawing.Point(10, 0x7d);
            this.lblPassword.Name = Localization.StringTable.Entry34();
            this.lblPassword.Size = new System.Drawing.Size(0x38, 13);
            this.lblPassword.TabIndex = 0x1c;
            this.lblPassword.Text = Localization.StringTable.Entry45();
            this.txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUserName.Location = new System.Drawing.Point(0x5d, 0x5e);
            this.txtUserName.Name = Localization.StringTable.Entry47();
            this.txtUserName.Size = new System.Drawing.Size(0xf5, 20);
            this.txtUserName.TabIndex = 0x1b;
            this.txtUserName.TextChanged += new EventHandler(this.txtUserName_TextChanged);
            this.lblUserName.AutoSize = true;
            this.lblUserName.ImeMode = ImeMode.NoControl;
            this.lblUserName.Location = new System.Drawing.Point(10, 0x61);
            this.lblUserName.Name = Localization.StringTable.Entry171();
            this.lblUserName.Size = new System.Drawing.Size(61, 13);
            this.lblUserName.TabIndex = 0x1a;
            this.lblUserName.Text = Localization.StringTable.Entry172();
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.Name = Localization.StringTable.Entry173();
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((ISupportInitialize)this.pictureBox).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            base.ResumeLayout(false);
        }

        public override bool IsValid
        {
            get
            {
                // Each field is trimmed before the check, so a password of "   " makes the page
                // invalid.
                return (!string.IsNullOrEmpty(this.txtName.Text.Trim()) && (!string.IsNullOrEmpty(this.txtServer.Text.Trim()) && (!string.IsNullOrEmpty(this.txtUserName.Text.Trim()) && !string.IsNullOrEmpty(this.txtPassword.Text.Trim()))));
            }
        }

        protected override void ApplySettings(Settings target)
        {
            // Any Settings that is not an FtpSettings throws InvalidCastException here.
            FtpSettings settings = (FtpSettings) target;
            settings.Name = this.txtName.Text.Trim();
            settings.FtpServer = this.txtServer.Text.Trim();
            settings.UserName = this.txtUserName.Text.Trim();
            // Leading and trailing spaces are cut from the password too, matching the trimmed
            // check in IsValid.
            settings.Password = this.txtPassword.Text.Trim();
            settings.UsePassive = this.chkUsePassive.Checked;
            settings.UseSSL = this.chkUseSSL.Checked;
            settings.KeepAlive = this.chkKeepAlive.Checked;
        }

        protected override void Init(Settings source)
        {
            // The flag is raised while the controls are filled and lowered only after the last
            // assignment succeeds.
            this.m_skipOnChanged = true;
            FtpSettings settings = (FtpSettings) source;
            this.txtName.Text = settings.Name;
            this.txtServer.Text = settings.FtpServer;
            this.txtUserName.Text = settings.UserName;
            this.txtPassword.Text = settings.Password;
            this.chkUsePassive.Checked = settings.UsePassive;
            this.chkUseSSL.Checked = settings.UseSSL;
            this.chkKeepAlive.Checked = settings.KeepAlive;
            this.m_skipOnChanged = false;
        }

        private void overlay_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }
    }
}
