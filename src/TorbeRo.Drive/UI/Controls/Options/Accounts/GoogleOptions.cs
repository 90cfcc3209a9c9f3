/*
 * Provides the account options panel for a Google storage account, where the user picks one of
 * three sign-in methods and enters the matching credentials. The combo box selection decides which
 * credential panels are shown, which fields IsValid checks, and which AuthType and OAuth20AppType
 * pair ApplySettings writes back. Init does the reverse mapping when settings are loaded. Two
 * child controls handle the installed-application sign-in and the service-account key; their
 * Changed and SettingsUpdated events feed back into this panel's enabled state and change
 * notifications. AccountSettings is shared between these handlers and the base class's Apply path.
 */
namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    #region Uses

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    using TorbeRo.Base;
    using TorbeRo.Client.Options;
    using TorbeRo.Drive.UI.Properties;
    using TorbeRo.Shared.Controls;

    #endregion

    [Obfuscation]
    public class GoogleOptions : BaseAccountOptions
    {
        #region Params

        /// <summary>
        /// Raised only from installedApplicationOptions_SettingsUpdated, after Apply has run, when
        /// the installed-application control reports it is no longer valid.
        /// </summary>
        public event EventHandler SignedOut;

        /// <summary>
        /// Reads return trimmed text but writes store the value as given, so a key of "  abc " is
        /// stored as "abc" on Apply and an all-space key counts as empty in IsValid.
        /// </summary>
        protected string AccessKey
        {
            get { return txtAccessKey.Text.Trim(); }
            set { txtAccessKey.Text = value; }
        }

        protected string SecurityKey
        {
            get { return txtSecretKey.Text.Trim(); }
            set { txtSecretKey.Text = value; }
        }

        protected string ProjectId
        {
            get { return txtProjectId.Text.Trim(); }
            set { txtProjectId.Text = value; }
        }
        
        /// <summary>
        /// Fails when DisplayName is empty, then checks only the fields of the selected method; for
        /// example, the access/secret method with a display name and access key but a blank secret
        /// key returns false. Only the two OAuth 2.0 methods need a project id.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(DisplayName))
                {
                    return false;
                }

                switch (((AuthTypeItem) cmbAuthType.SelectedItem).AuthMethod)
                {
                    case AuthMethod.AccessSecretKey:
                        if (string.IsNullOrEmpty(AccessKey))                        
                        {
                            return false;
                        }

                        if (string.IsNullOrEmpty(SecurityKey))
                        {
                            return false;
                        }
                        break;
                                   
                    case AuthMethod.InstalledApplication:
                        if (string.IsNullOrEmpty(ProjectId))
                        {
                            return false;
                        }

                        if (!installedApplicationOptions.IsValid)
                        {
                            return false;
                        }
                        break;

                   case AuthMethod.ServiceAccount:
                        if (string.IsNullOrEmpty(ProjectId))
                        {
                            return false;
                        }

                        if (!googleServiceAccountOptions.IsValid)
                        {
                            return false;
                        }
                        break;
                }

                return true;
            }
        }

        /// <summary>
        /// Holds the SharedToMe collection taken from the loaded settings and writes it back
        /// unchanged in ApplySettings; this control never edits it. The initial empty collection is
        /// what gets written if Apply runs before Init.
        /// </summary>
        private System.Collections.Specialized.StringCollection m_shareToMe = new System.Collections.Specialized.StringCollection();

        #endregion

        #region .ctor
        public GoogleOptions()
        {
            // Controls must exist before the combo box is filled and handlers are attached.
            InitializeComponent();

            m_nameOfExplorerFreeForImport = "TordaFen Explorer for Google Storage";
            m_nameofExplorerProForImport = "TordaFen Explorer for Google Storage PRO";

            FillAuthTypeComboBox();

            txtProjectId.TextChanged += textBox_TextChanged;
            txtAccessKey.TextChanged += textBox_TextChanged;
            txtSecretKey.TextChanged += textBox_TextChanged;

            // Binding the data source already leaves index 0 selected, so assigning 0 again raises
            // no SelectedIndexChanged; the handler is called directly to set the initial panel
            // visibility.
            cmbAuthType.SelectedIndex = 0;
            cmbAuthType_SelectedIndexChanged(this, EventArgs.Empty);
        }

        #endregion
        
        /// <summary>
        /// Handed to the installed-application control as a callback; when no settings object
        /// exists yet, Apply is run first so AccountSettings is created and filled from the current
        /// fields before it is returned.
        /// </summary>
        protected Settings GetGoogleSettings()
        {
            if (AccountSettings == null)
            {
                Apply();
            }

            return AccountSettings;
        }

        /// <summary>
        /// Replaces the three resource strings added in InitializeComponent with typed items, so
        /// SelectedItem can be cast to AuthTypeItem everywhere. Binding DataSource raises
        /// SelectedIndexChanged, which the flag suppresses until the caller sets the index.
        /// </summary>
        private void FillAuthTypeComboBox()
        {
            m_skipAuthTypeChanged = true;
         
            cmbAuthType.Items.Clear();

            var data = new List<AuthTypeItem>
                {
                    new AuthTypeItem(AuthMethod.AccessSecretKey),
                    new AuthTypeItem(AuthMethod.InstalledApplication),
                    new AuthTypeItem(AuthMethod.ServiceAccount)
                };

            cmbAuthType.DataSource = data;

            m_skipAuthTypeChanged = false;
        }

        /// <summary>
        /// Shows only the panels of the chosen method. The project id panel is enabled only once
        /// the method's own control is valid, so a project id can't be typed before sign-in or the
        /// service-account key is complete.
        /// </summary>
        private void cmbAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_skipAuthTypeChanged)
            {
                return;
            }

            switch (((AuthTypeItem)cmbAuthType.SelectedItem).AuthMethod)
            {
                case AuthMethod.AccessSecretKey:
                    panelProjectID.Visible = false;
                    googleServiceAccountOptions.Visible = false;
                    installedApplicationOptions.Visible = false;
                    panelAccessSecretKeys.Visible = true;

                    chkUseSSL.Visible = true;
                    lnkTestCertificate.Visible = true;
                    break;

                case AuthMethod.InstalledApplication:
                    panelAccessSecretKeys.Visible = false;
                    googleServiceAccountOptions.Visible = false;
                    
                    chkUseSSL.Visible = false;
                    lnkTestCertificate.Visible = false;
                    
                    panelProjectID.Visible = true;
                    panelProjectID.Enabled = installedApplicationOptions.IsValid;
                    installedApplicationOptions.Visible = true;
                    break;

                case AuthMethod.ServiceAccount:
                    panelAccessSecretKeys.Visible = false;
                    installedApplicationOptions.Visible = false;
                    
                    chkUseSSL.Visible = false;
                    lnkTestCertificate.Visible = false;

                    panelProjectID.Visible = true;
                    panelProjectID.Enabled = googleServiceAccountOptions.IsValid;
                    googleServiceAccountOptions.Visible = true;
                    break;
            }
            
            OnChanged();
        }

        /// <summary>
        /// Writes the service-account email and key straight into AccountSettings, which must
        /// already hold a GoogleSettings; ApplySettings does not copy these two values.
        /// </summary>
        private void googleServiceAccountOptions_Changed(object sender, EventArgs e)
        {                                   
            var settings = (GoogleSettings) AccountSettings;

            settings.ServiceAccountEMail = googleServiceAccountOptions.ServiceAccountEmail;
            settings.PrivateKey = googleServiceAccountOptions.PrivateKey;
            
            panelProjectID.Enabled = googleServiceAccountOptions.IsValid;

            OnChanged();
        }

        /// <summary>
        /// Apply pushes the current fields into the settings before SignedOut is raised, so
        /// listeners see the updated state.
        /// </summary>
        private void installedApplicationOptions_SettingsUpdated(object sender, EventArgs e)
        {            
            panelProjectID.Enabled = installedApplicationOptions.IsValid;
            Apply();

            if (!installedApplicationOptions.IsValid && SignedOut != null)
            {
                SignedOut(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The VMwareVCloudAirGoogle type is created preset to OAuth 2.0 with the Web app type,
        /// which Init maps to the service-account method. Any other cloud type throws
        /// NotSupportedException.
        /// </summary>
        protected override Settings CreateNewSettings()
        {
            GoogleSettings settings;
            switch (AccountCloudType)
            {
                case CloudType.Google:
                    settings = new GoogleSettings();
                    break;

                case CloudType.VMwareVCloudAirGoogle:
                    settings = new VMwareVCloudAirGoogleSettings();
                    settings.AuthType = GoogleAuthType.OAuth20;
                    settings.OAuth20AppType = GoogleOAuth20AppType.Web;
                    break;

                default:
                    throw new NotSupportedException(String.Format("The Google account of type {0} is not supported.", AccountCloudType));
            }

            return settings;
        }

        /// <summary>
        /// m_skipOnChanged is held true while fields are filled, because the writes below raise
        /// TextChanged and selection handlers that would otherwise call OnChanged. The access key
        /// is cleared first and set only in the OAuth 1.0 branch.
        /// </summary>
        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;

            var googleSettings = (GoogleSettings)settings;
            DisplayName = googleSettings.Name;
            ProjectId = googleSettings.ProjectID;
            AccessKey = String.Empty;
            SecurityKey = googleSettings.SecretKey;
            chkUseSSL.Checked = googleSettings.UseSSL;
            m_shareToMe = googleSettings.SharedToMe;

            installedApplicationOptions.GetSettingsFunc = GetGoogleSettings;
            installedApplicationOptions.GetCloudInstanceFunc = () => CloudInstanceFactory.GetCloudProviderFromUISettings(GetGoogleSettings());
            installedApplicationOptions.Changed += textBox_TextChanged;
            installedApplicationOptions.SettingsUpdated += installedApplicationOptions_SettingsUpdated;

            // Reverse of ApplySettings: OAuth 2.0 with the Installed app type selects the
            // installed-application method; OAuth 2.0 with any other app type selects the service
            // account; OAuth 1.0 or any other auth type selects the access/secret pair.
            switch (googleSettings.AuthType)
            {
                case GoogleAuthType.OAuth20:
                    if (googleSettings.OAuth20AppType == GoogleOAuth20AppType.Installed)
                    {                                                
                        // The items are found with List.Find and AuthTypeItem.Matches because a
                        // new AuthTypeItem is a different instance from the bound one. Setting
                        // SelectedItem runs the visibility handler, and the enabled state is set
                        // again after CheckSigning.
                        cmbAuthType.SelectedItem = ((List<AuthTypeItem>)cmbAuthType.DataSource).Find(new AuthTypeItem(AuthMethod.InstalledApplication).Matches);
                        installedApplicationOptions.CheckSigning();
                        panelProjectID.Enabled = installedApplicationOptions.IsValid;
                    }
                    else
                    {
                        cmbAuthType.SelectedItem = ((List<AuthTypeItem>)cmbAuthType.DataSource).Find(new AuthTypeItem(AuthMethod.ServiceAccount).Matches);
                                                
                        // RawMode is switched back off in finally, so an exception while loading
                        // the email or key does not leave it on.
                        googleServiceAccountOptions.RawMode = true;                        
                        try
                        {                            
                            googleServiceAccountOptions.ServiceAccountEmail = googleSettings.ServiceAccountEMail;
                            googleServiceAccountOptions.PrivateKey = googleSettings.PrivateKey;                            
                        }
                        finally
                        {
                            googleServiceAccountOptions.RawMode = false;
                        }

                        panelProjectID.Enabled = googleServiceAccountOptions.IsValid;
                    }                    
                    break;

                case GoogleAuthType.OAuth10:
                default:
                    AccessKey = googleSettings.AccessKey;
                    cmbAuthType.SelectedIndex = 0;
                    break;
            }
            // Locks the method for the VMwareVCloudAirGoogle type, whose settings are preset to
            // the service-account combination.
            cmbAuthType.Enabled = AccountCloudType != CloudType.VMwareVCloudAirGoogle;                                    
            m_skipOnChanged = false;
        }

        /// <summary>
        /// Common fields are always copied. Only the access/secret method copies keys here; it
        /// records OAuth 1.0 while still setting the Installed app type. Service-account
        /// credentials are written by googleServiceAccountOptions_Changed, and
        /// installed-application credentials by that control through GetGoogleSettings.
        /// </summary>
        protected override void ApplySettings(Settings settings)
        {
            var googleSettings = (GoogleSettings)settings;
            googleSettings.Name = DisplayName;
            googleSettings.ProjectID = ProjectId;
            googleSettings.UseSSL = chkUseSSL.Checked;
            googleSettings.SharedToMe = m_shareToMe;

            switch (((AuthTypeItem)cmbAuthType.SelectedItem).AuthMethod)
            {
                case AuthMethod.AccessSecretKey:
                    googleSettings.AuthType = GoogleAuthType.OAuth10;
                    googleSettings.OAuth20AppType = GoogleOAuth20AppType.Installed;
                    googleSettings.AccessKey = AccessKey;
                    googleSettings.SecretKey = SecurityKey;
                    break;

                case AuthMethod.InstalledApplication:
                    googleSettings.AuthType = GoogleAuthType.OAuth20;
                    googleSettings.OAuth20AppType = GoogleOAuth20AppType.Installed;                    
                    break;

                case AuthMethod.ServiceAccount:
                    googleSettings.AuthType = GoogleAuthType.OAuth20;
                    googleSettings.OAuth20AppType = GoogleOAuth20AppType.Web;                    
                    break;
            }
        }

        #region Events
        /// <summary>
        /// True only while FillAuthTypeComboBox rebinds the combo box, so the visibility handler
        /// skips the selection events raised by that rebinding.
        /// </summary>
        private bool m_skipAuthTypeChanged;

        /// <summary>
        /// These four handlers are attached in InitializeComponent and only forward to OnChanged.
        /// </summary>
        private void txtAccessKey_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void txtSecretKey_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void txtProjectId_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void installedApplicationOptions_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion events

        #region authType
        /// <summary>
        /// Order fixes the combo box order; index 0, AccessSecretKey, is the default chosen in the
        /// constructor and in Init's OAuth 1.0 branch.
        /// </summary>
        private enum AuthMethod
        {
            AccessSecretKey,
            InstalledApplication,
            ServiceAccount
        }

        /// <summary>
        /// ToString returns the localized Label, which is the text the bound combo box displays.
        /// </summary>
        private class AuthTypeItem
        {                                    
            public string Label { get; private set; }
            public AuthMethod AuthMethod { get; private set; }

            public AuthTypeItem(AuthMethod authMethod)
            {
                AuthMethod = authMethod;
                switch (AuthMethod)
                {
                    case AuthMethod.AccessSecretKey:
                        Label = Resources.strGoogleAuthTypeAccessSecretKey;
                        break;

                    case AuthMethod.InstalledApplication:
                        Label = Resources.strGoogleAuthTypeInstalledApplication;
                        break;

                    case AuthMethod.ServiceAccount:
                        Label = Resources.strGoogleAuthTypeServiceAccount;
                        break;                    
                }
            }

            /// <summary>
            /// Compares only the method, so it can be passed as the predicate to List.Find to
            /// locate the bound item for a given method.
            /// </summary>
            public bool Matches(AuthTypeItem authType)
            {
                return AuthMethod == authType.AuthMethod;
            }

            public override string ToString()
            {
                return Label;
            }
        }
        #endregion

        #region System.ComponentModel.IContainer Properties

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container when disposing is true, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// SetChildIndex(…, 0) is called in sequence, so each control moves to the front and the
        /// last one ends up first in the z-order, which fixes the stacking of docked panels. The
        /// combo box items added here are replaced by the data source bound in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleOptions));
            this.txtProjectId = new System.Windows.Forms.TextBox();
            this.lblProjectId = new System.Windows.Forms.Label();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.cmbAuthType = new System.Windows.Forms.ComboBox();
            this.panelAuthentication = new System.Windows.Forms.Panel();
            this.panelProjectID = new System.Windows.Forms.Panel();
            this.panelAccessSecretKeys = new System.Windows.Forms.Panel();
            this.lblSecretKey = new System.Windows.Forms.Label();
            this.txtSecretKey = new System.Windows.Forms.TextBox();
            this.lblAccessKey = new System.Windows.Forms.Label();
            this.txtAccessKey = new System.Windows.Forms.TextBox();
            this.googleServiceAccountOptions = new TorbeRo.Shared.Controls.GoogleServiceAccountOptions();
            this.installedApplicationOptions = new TorbeRo.Shared.Controls.GoogleInstalledApplicationOptions();
            this.panelDisplayName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.panelAuthentication.SuspendLayout();
            this.panelProjectID.SuspendLayout();
            this.panelAccessSecretKeys.SuspendLayout();
            this.SuspendLayout();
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
            this.panel.Controls.Add(this.panelProjectID);
            this.panel.Controls.Add(this.installedApplicationOptions);
            this.panel.Controls.Add(this.googleServiceAccountOptions);
            this.panel.Controls.Add(this.panelAccessSecretKeys);
            this.panel.Controls.Add(this.panelAuthentication);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            this.panel.Controls.SetChildIndex(this.panelAuthentication, 0);
            this.panel.Controls.SetChildIndex(this.panelAccessSecretKeys, 0);
            this.panel.Controls.SetChildIndex(this.googleServiceAccountOptions, 0);
            this.panel.Controls.SetChildIndex(this.installedApplicationOptions, 0);
            this.panel.Controls.SetChildIndex(this.panelProjectID, 0);
            // 
            // txtProjectId
            // 
            resources.ApplyResources(this.txtProjectId, "txtProjectId");
            this.txtProjectId.Name = "txtProjectId";
            this.txtProjectId.TextChanged += new System.EventHandler(this.txtProjectId_TextChanged);
            // 
            // lblProjectId
            // 
            resources.ApplyResources(this.lblProjectId, "lblProjectId");
            this.lblProjectId.Name = "lblProjectId";
            // 
            // lblAuthentication
            // 
            resources.ApplyResources(this.lblAuthentication, "lblAuthentication");
            this.lblAuthentication.Name = "lblAuthentication";
            // 
            // cmbAuthType
            // 
            resources.ApplyResources(this.cmbAuthType, "cmbAuthType");
            this.cmbAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAuthType.FormattingEnabled = true;
            this.cmbAuthType.Items.AddRange(new object[] {
            resources.GetString("cmbAuthType.Items"),
            resources.GetString("cmbAuthType.Items1"),
            resources.GetString("cmbAuthType.Items2")});
            this.cmbAuthType.Name = "cmbAuthType";
            this.cmbAuthType.SelectedIndexChanged += new System.EventHandler(this.cmbAuthType_SelectedIndexChanged);
            // 
            // panelAuthentication
            // 
            this.panelAuthentication.Controls.Add(this.lblAuthentication);
            this.panelAuthentication.Controls.Add(this.cmbAuthType);
            resources.ApplyResources(this.panelAuthentication, "panelAuthentication");
            this.panelAuthentication.Name = "panelAuthentication";
            // 
            // panelProjectID
            // 
            this.panelProjectID.Controls.Add(this.lblProjectId);
            this.panelProjectID.Controls.Add(this.txtProjectId);
            resources.ApplyResources(this.panelProjectID, "panelProjectID");
            this.panelProjectID.Name = "panelProjectID";
            // 
            // panelAccessSecretKeys
            // 
            this.panelAccessSecretKeys.Controls.Add(this.lblSecretKey);
            this.panelAccessSecretKeys.Controls.Add(this.txtSecretKey);
            this.panelAccessSecretKeys.Controls.Add(this.lblAccessKey);
            this.panelAccessSecretKeys.Controls.Add(this.txtAccessKey);
            resources.ApplyResources(this.panelAccessSecretKeys, "panelAccessSecretKeys");
            this.panelAccessSecretKeys.Name = "panelAccessSecretKeys";
            // 
            // lblSecretKey
            // 
            resources.ApplyResources(this.lblSecretKey, "lblSecretKey");
            this.lblSecretKey.Name = "lblSecretKey";
            // 
            // txtSecretKey
            // 
            resources.ApplyResources(this.txtSecretKey, "txtSecretKey");
            this.txtSecretKey.Name = "txtSecretKey";
            this.txtSecretKey.TextChanged += new System.EventHandler(this.txtSecretKey_TextChanged);
            // 
            // lblAccessKey
            // 
            resources.ApplyResources(this.lblAccessKey, "lblAccessKey");
            this.lblAccessKey.Name = "lblAccessKey";
            // 
            // txtAccessKey
            // 
            resources.ApplyResources(this.txtAccessKey, "txtAccessKey");
            this.txtAccessKey.Name = "txtAccessKey";
            this.txtAccessKey.TextChanged += new System.EventHandler(this.txtAccessKey_TextChanged);
            // 
            // googleServiceAccountOptions
            // 
            resources.ApplyResources(this.googleServiceAccountOptions, "googleServiceAccountOptions");
            this.googleServiceAccountOptions.Name = "googleServiceAccountOptions";
            this.googleServiceAccountOptions.Changed += new System.EventHandler(this.googleServiceAccountOptions_Changed);
            // 
            // installedApplicationOptions
            // 
            resources.ApplyResources(this.installedApplicationOptions, "installedApplicationOptions");
            this.installedApplicationOptions.Name = "installedApplicationOptions";
            this.installedApplicationOptions.Changed += new System.EventHandler(this.installedApplicationOptions_Changed);
            // 
            // GoogleOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GoogleOptions";
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.panelAuthentication.ResumeLayout(false);
            this.panelAuthentication.PerformLayout();
            this.panelProjectID.ResumeLayout(false);
            this.panelProjectID.PerformLayout();
            this.panelAccessSecretKeys.ResumeLayout(false);
            this.panelAccessSecretKeys.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txtProjectId;
        private System.Windows.Forms.Label lblProjectId;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.ComboBox cmbAuthType;
        private System.Windows.Forms.Panel panelAuthentication;
        private System.Windows.Forms.Panel panelProjectID;
        private System.Windows.Forms.Panel panelAccessSecretKeys;
        private System.Windows.Forms.Label lblSecretKey;
        private System.Windows.Forms.TextBox txtSecretKey;
        private System.Windows.Forms.Label lblAccessKey;
        private System.Windows.Forms.TextBox txtAccessKey;
        /// <summary>
        /// Hidden unless the service-account method is chosen; its Changed event updates
        /// AccountSettings directly.
        /// </summary>
        private GoogleServiceAccountOptions googleServiceAccountOptions;
        /// <summary>
        /// Hidden unless the installed-application method is chosen; Init gives it callbacks to
        /// read the settings and build a cloud instance from them.
        /// </summary>
        private GoogleInstalledApplicationOptions installedApplicationOptions;
    }
}
