/*
 * Edits the settings of an OpenStack-style storage account. Fields for user name, API key, auth
 * endpoint, tenant, domain and project sit on a panel, and which of them are visible depends on
 * the Keystone version chosen in cmbKeystoneVersion (index 0 is v1, 1 is v2.0, 2 is v3). Init
 * loads a settings object into the controls, ApplySettings copies them back, and CreateNewSettings
 * builds a fresh settings subclass with a preset endpoint and auth type for the account's cloud
 * type. Changing the version re-lays out the fields and rewrites the endpoint's version suffix
 * through AppendEndpointWithKeystonePath. Nearly every edit ends in the inherited OnChanged, and
 * IsValid requires four fields to be filled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TorbeRo.Client.Options;
using OpenSettings = TorbeRo.Client.Options.OpenStackSettings;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    [System.Reflection.Obfuscation]
    public partial class OpenStackOptions : TorbeRo.Drive.UI.Controls.Options.Accounts.BaseAccountOptions
    {
        protected enum ToggleState { Off, On };

        protected enum FlagState { Disabled, Enabled };


        /// <summary>
        /// The controls exist only after InitializeComponent, so it must run first. The tenant
        /// combo and both v3 key-type combos start at item 0, which ApplySettings and
        /// GetSettingsKeystoneV3 read back as tenant type KeystoneID and key type Name. The four
        /// main text boxes also feed the inherited textBox_TextChanged handler besides their own
        /// handlers, and the closing OnChanged reports the initial state.
        /// </summary>
        public OpenStackOptions()
        {
            InitializeComponent();
            // Sets inherited fields naming the free and pro import sources for this account
            // family.
            m_nameOfExplorerFreeForImport = "TordaFen Explorer for OpenStack Storage";
            m_nameofExplorerProForImport = "TordaFen Explorer for OpenStack Storage Pro";
            cmbTenantType.SelectedIndex = 0;
            InitDefaultComboBoxKeystoneV3();
            txtUserName.TextChanged += new EventHandler(textBox_TextChanged);
            txtApiKey.TextChanged += new EventHandler(textBox_TextChanged);
            txtAuthService.TextChanged += new EventHandler(textBox_TextChanged);
            txtTenant.TextChanged += new EventHandler(textBox_TextChanged);
            OnChanged();
        }


        /// <summary>
        /// UserName, ApiKey and AuthService read the box text trimmed but write it unchanged, and a
        /// write that changes the text raises TextChanged and therefore OnChanged.
        /// </summary>
        protected string UserName
        {
            get
            {
                return txtUserName.Text.Trim();
            }
            set
            {
                txtUserName.Text = value;
            }
        }


        protected string ApiKey
        {
            get
            {
                return txtApiKey.Text.Trim();
            }
            set
            {
                txtApiKey.Text = value;
            }
        }

        protected string AuthService
        {
            get
            {
                return txtAuthService.Text.Trim();
            }
            set
            {
                txtAuthService.Text = value;
            }
        }

        #region overriden methods
        /// <summary>
        /// Picks a settings subclass from AccountCloudType. The provider cases preset an endpoint
        /// and a Keystone version, and one of them also fixes tenant type KeystoneID. The generic
        /// OpenStack case sets only an empty endpoint, so its auth type is whatever the settings
        /// class defaults to. Any other cloud type throws NotSupportedException.
        /// </summary>
        protected override TorbeRo.Client.Options.Settings CreateNewSettings()
        {
            Client.Options.OpenStackSettings settings;

            switch (this.AccountCloudType)
            {
                case Base.CloudType.ClodoRu:
                    {
                        settings = new ClodoSettings();
                        settings.AuthEndpoint = "https://api.clodo.ru/";
                        settings.AuthType = OpenSettings.AuthTypes.Keystone_v1;
                    } break;
                case Base.CloudType.HPCloud:
                    {
                        settings = new HPCloudSettings();
                        settings.AuthEndpoint = "https://region-a.geo-1.identity.hpcloudsvc.com:35357/v2.0";
                        settings.AuthType = OpenSettings.AuthTypes.Keystone_v2_0;
                    } break;
                case Base.CloudType.HpHelion:
                    {
                        settings = new HPHelionSettings();
                        settings.AuthEndpoint = string.Empty;
                        settings.AuthType = OpenSettings.AuthTypes.Keystone_v2_0;
                    } break;

                case Base.CloudType.CloudWatt:
                    {
                        settings = new CloudWattSettings();
                        settings.AuthType = OpenStackSettings.AuthTypes.Keystone_v2_0;
                        settings.TenantType = OpenSettings.TenantTypes.KeystoneID;
                        settings.AuthEndpoint = "https://identity.fr1.cloudwatt.com/v2.0";
                    } break;

                case Base.CloudType.OpenStack:
                    {
                        settings = new Client.Options.OpenStackSettings();
                        settings.AuthEndpoint = string.Empty;
                    } break;

                case Base.CloudType.Auro:
                    {
                        settings = new Client.Options.AuroSettings();
                        settings.AuthType = OpenSettings.AuthTypes.Keystone_v2_0;
                        settings.AuthEndpoint = "https://api.auro.io:5000/v2.0";
                    } break;

                case Base.CloudType.CloudA:
                    {
                        settings = new Client.Options.CloudASettings();
                        settings.AuthType = OpenSettings.AuthTypes.Keystone_v2_0;
                        settings.AuthEndpoint = "https://keystone.ca-ns-1.clouda.ca:8443/v2.0";
                    } break;

                default: throw new NotSupportedException(string.Format("The OpenStack account type '{0}' is not supported.", this.AccountCloudType));
            }
            return settings;
        }

        #endregion

        /// <summary>
        /// Rewrites the trailing version segment of the endpoint to match the selected Keystone
        /// version and writes the result back to the text box. Nothing happens in raw mode or when
        /// the field is blank. Trailing slashes are stripped even when no suffix changes. Example:
        /// with v3 selected, an endpoint ending in /v2.0/ becomes .../v2.0 after TrimEnd and then
        /// .../v3.
        /// </summary>
        protected void AppendEndpointWithKeystonePath()
        {
            if(this.m_authServiceRawMode)
                return;

            string authEndpoint = AuthService.Trim();
            OpenSettings.AuthTypes authType = GetCurrentAuthType();

            if (authEndpoint.Length == 0)
                return;

            authEndpoint = authEndpoint.TrimEnd('/');

            // For v2.0, a /v1.0 or /v3 suffix is swapped for /v2.0. Otherwise an absolute URL with
            // no path (PathAndQuery is "/") gets /v2.0 appended, and any other path is left as
            // typed.
            if (authType == OpenSettings.AuthTypes.Keystone_v2_0)
            {
                //If it end with v1.0, then change it to v2.0
                if (authEndpoint.EndsWith("/v1.0"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v1.0".Length);
                    authEndpoint += "/v2.0";

                } 
                else if (authEndpoint.EndsWith("/v3"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v3".Length);
                    authEndpoint += "/v2.0";
                }
                else
                {
                    System.Uri authUri;

                    // TryCreate returns false for relative or malformed text, which leaves the
                    // endpoint unchanged apart from the stripped slashes.
                    if (Uri.TryCreate(authEndpoint, UriKind.Absolute, out authUri))
                    {
                        if (authUri.PathAndQuery == "/")
                        {
                            authEndpoint += "/v2.0";
                        }
                    }
                }
            }
            else if (authType == OpenSettings.AuthTypes.Keystone_v3)
            {
                //If it end with v1.0 or v2.0, then change it to v3
                if (authEndpoint.EndsWith("/v1.0"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v1.0".Length);
                    authEndpoint += "/v3";

                }
                else if (authEndpoint.EndsWith("/v2.0"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v2.0".Length);
                    authEndpoint += "/v3";
                }
                else
                {
                    System.Uri authUri;

                    if (Uri.TryCreate(authEndpoint, UriKind.Absolute, out authUri))
                    {
                        if (authUri.PathAndQuery == "/")
                        {
                            authEndpoint += "/v3";
                        }
                    }
                }
            }
            else
            {
                //If it is an url with /v2.0/tokens, changes it to /v1.0
                if (authEndpoint.EndsWith("/v2.0/tokens"))
                {
                    // This branch covers v1 and any unrecognised index. The /v2.0/tokens, /v3 and
                    // /v2.0 suffixes all become /v1.0, and a bare host gets /v1.0. Example:
                    // .../v2.0/tokens loses its 12-character suffix and becomes .../v1.0.
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v2.0/tokens".Length);
                    authEndpoint += "/v1.0";
                }
                else if (authEndpoint.EndsWith("/v3"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v3".Length);
                    authEndpoint += "/v1.0";
                }
                else if (authEndpoint.EndsWith("/v2.0"))
                {
                    authEndpoint = authEndpoint.Substring(0, authEndpoint.Length - "/v2.0".Length);
                    authEndpoint += "/v1.0";
                }
                else
                {
                    System.Uri authUri;

                    if (Uri.TryCreate(authEndpoint, UriKind.Absolute, out authUri))
                    {
                        if (authUri.PathAndQuery == "/")
                        {
                            authEndpoint += "/v1.0";
                        }
                    }
                }
            }
            // When the text differs, this write raises TextChanged, which calls OnChanged.
            AuthService = authEndpoint;
        }

        #region visible methods fields

        /// <summary>
        /// Ticking scope shows the project type and name fields, and unticking hides them.
        /// </summary>
        private void chkUseScope_CheckedChanged(object sender, EventArgs e)
        {
            SetVisibleProjectAttribute(chkUseScope.Checked);
        }


        private void SetVisibleKeystoneV2(bool visible)
        {
            cmbTenantType.Visible = visible;
            txtTenant.Visible = visible;
        }


        /// <summary>
        /// The scope checkbox and the domain fields follow visible directly, but the project fields
        /// show only when visible is true and scope is ticked. Example: v3 selected with scope
        /// unticked shows the domain fields and hides the project fields.
        /// </summary>
        private void SetVisibleKeystoneV3(bool visible)
        {
            chkUseScope.Visible = visible;
            cmbDomainType.Visible = visible;
            txtDomain.Visible = visible;

            if (!chkUseScope.Checked && visible)
                visible = false;

            SetVisibleProjectAttribute(visible);
        }


        private void SetVisibleProjectAttribute(bool visible)
        {
            cmbProjectType.Visible = visible;
            txtProject.Visible = visible;
        }


        /// <summary>
        /// Converts authType index.
        /// </summary>
        /// <param name="authType"></param>
        /// <returns> Returns index of authType</returns>
        private int GetIndexAuthType(OpenSettings.AuthTypes authType)
        {
            // Maps v2.0 to 1, v3 to 2 and every other type to 0, matching the item order of
            // cmbKeystoneVersion; GetAuthType does the reverse.
            int index = 0;

            if (authType == OpenSettings.AuthTypes.Keystone_v2_0)
            {
                index = 1;
            }
            else if (authType == OpenSettings.AuthTypes.Keystone_v3)
            {
                index = 2;
            }
            return index;
        }

        /// <summary>
        /// Converts index to real authType.
        /// </summary>
        /// <param name="selectIndex"></param>
        /// <returns></returns>
        private OpenSettings.AuthTypes GetAuthType(int selectIndex)
        {
            // Any index other than 1 or 2, including -1 when nothing is selected, yields
            // Keystone_v1.
            OpenSettings.AuthTypes authType = OpenSettings.AuthTypes.Keystone_v1;

            if (selectIndex == 1)
            {
                authType = OpenSettings.AuthTypes.Keystone_v2_0;
            }
            else if (selectIndex == 2)
            {
                authType = OpenSettings.AuthTypes.Keystone_v3;
            }
            return authType;
        }


        protected void SetKeyStoneToComboVersion(OpenSettings.AuthTypes authType)
        {
            // A change of index raises SelectedIndexChanged, which re-runs the visibility and
            // endpoint logic.
            cmbKeystoneVersion.SelectedIndex = GetIndexAuthType(authType);
        }


        protected OpenSettings.AuthTypes GetCurrentAuthType()
        {
            return GetAuthType(cmbKeystoneVersion.SelectedIndex);
        }


        protected void cmbKeystoneVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // KeyStoneVersionChanged already calls OnChanged, so one selection change reports
            // twice.
            KeyStoneVersionChanged(GetAuthType(cmbKeystoneVersion.SelectedIndex));
            OnChanged();
        }


        /// <summary>
        /// Derived controls may override this. v3 shows the scope and domain fields, with project
        /// fields depending on scope. v2.0 shows the tenant fields. v1 hides both groups and the
        /// internal-URL box, which shows only for v2.0 and v3. The endpoint suffix is rewritten
        /// after the visibility change.
        /// </summary>
        protected virtual void KeyStoneVersionChanged(OpenSettings.AuthTypes authType)
        {
            bool visibleVersion3 = false;
            bool visibleVersion2 = false;
            bool visibleCommon = false;

            if (authType == OpenSettings.AuthTypes.Keystone_v3)
            {
                visibleVersion3 = true;
                visibleVersion2 = false;
                visibleCommon = true;
            }
            else if (authType == OpenSettings.AuthTypes.Keystone_v2_0)
            {
                visibleVersion3 = false;
                visibleVersion2 = true;
                visibleCommon = true;
            }
            else
            {
                visibleVersion3 = false;
                visibleVersion2 = false;
                visibleCommon = false;
            }

            SetVisibleKeystoneV3(visibleVersion3);
            SetVisibleKeystoneV2(visibleVersion2);
            chkUseInternalUrls.Visible = visibleCommon ? true : false;
            AppendEndpointWithKeystonePath();
            OnChanged();
        }


        protected void SetSettingsKeystoneV3(OpenSettings settings)
        {
            // KeyTypes.ID selects item 1 and any other key type item 0. GetSettingsKeystoneV3
            // reverses this, reading index 0 as Name and any other index as ID.
            cmbDomainType.SelectedIndex = (settings.DomainType == OpenSettings.KeyTypes.ID) ? 1 : 0;
            cmbProjectType.SelectedIndex = (settings.ProjectType == OpenSettings.KeyTypes.ID) ? 1 : 0;

            txtDomain.Text = settings.Domain;
            txtProject.Text = settings.Project;

            chkUseScope.Checked = settings.UseScope;
        }


        protected void GetSettingsKeystoneV3(OpenSettings settings)
        {
            settings.ProjectType = cmbProjectType.SelectedIndex == 0 ? OpenSettings.KeyTypes.Name : OpenSettings.KeyTypes.ID;
            settings.DomainType = cmbDomainType.SelectedIndex == 0 ? OpenSettings.KeyTypes.Name : OpenSettings.KeyTypes.ID;
            settings.Domain = txtDomain.Text;
            settings.Project = txtProject.Text;
            settings.UseScope = chkUseScope.Checked;
            // Also stores the internal-URL flag, which ApplySettings otherwise writes only for
            // v2.0.
            settings.UseInternalUrls = chkUseInternalUrls.Checked;
        }


        protected void InitDefaultComboBoxKeystoneV3()
        {
            // Both v3 key-type combos default to item 0, which is read back as Name.
            cmbDomainType.SelectedIndex = 0;
            cmbProjectType.SelectedIndex = 0;
        }
        #endregion

        #region validation methods
        public override bool IsValid
        {
            get
            {
                // Display name, user name, API key and endpoint are all required. The last three
                // are trimmed, so input made only of whitespace fails. Tenant, domain and project
                // are never checked here.
                if (string.IsNullOrEmpty(this.DisplayName))
                    return false;
                if (string.IsNullOrEmpty(this.UserName))
                    return false;
                if (string.IsNullOrEmpty(this.ApiKey))
                    return false;
                if (string.IsNullOrEmpty(this.AuthService))
                    return false;

                return true;
            }
        }

        #endregion

        #region events methods
        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            // Each field handler below only reports a change; InitializeComponent wires them to
            // their controls.
            OnChanged();
        }


        private void txtApiKey_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void txtAuthService_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void cmbTenantType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void cmbDomainType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void cmbProjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void txtTenant_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void txtDomain_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void txtProject_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }


        private void chkUseInternalUrls_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion

        #region init method
        protected override void Init(Settings settings)
        {
            // m_skipOnChanged is raised for the whole load and cleared at the end.
            this.m_skipOnChanged = true;
            // The argument must be an OpenStackSettings or a subclass, or the cast throws.
            OpenSettings s = (OpenSettings)settings;
            // The version index is set before the endpoint text is loaded, so any endpoint rewrite
            // this triggers acts on the old text, which the stored endpoint then replaces.
            // SetKeyStoneToComboVersion applies the same index again afterwards.
            cmbKeystoneVersion.SelectedIndex = GetIndexAuthType(s.AuthType);
            DisplayName = s.Name;
            ApiKey = s.ApiKey;
            AuthService = s.AuthEndpoint;
            SetKeyStoneToComboVersion(s.AuthType);
            UserName = s.UserName;
            txtTenant.Text = s.Tenant;
            chkUseInternalUrls.Checked = s.UseInternalUrls;
            cmbTenantType.SelectedIndex = (s.TenantType == OpenSettings.TenantTypes.ProperName) ? 1 : 0;
            
            SetSettingsKeystoneV3(s);
            // The tenant type is assigned twice. This later mapping (KeystoneID to item 0, any
            // other type to item 1) is the one that remains.
            cmbTenantType.SelectedIndex = (s.TenantType == OpenSettings.TenantTypes.KeystoneID) ? 0 : 1;
            txtTenant.Text = s.Tenant;
            this.m_skipOnChanged = false;
        }


        /// <summary>
        /// Copies the controls into the given OpenStackSettings. Name, user, key, endpoint and
        /// tenant are written for every version. Tenant type and the internal-URL flag are written
        /// only for v2.0. v3 writes domain, project, scope and the internal-URL flag through
        /// GetSettingsKeystoneV3. Fields of the other versions keep whatever s already held.
        /// Example: with v1 selected, s.TenantType and s.UseInternalUrls stay as they were.
        /// </summary>
        protected override void ApplySettings(Settings settings)
        {
            OpenSettings s = (OpenSettings)settings;

            s.Name = DisplayName;
            // The properties already trim, so these extra Trim calls do not change the result.
            s.UserName = this.UserName.Trim();
            s.ApiKey = this.ApiKey.Trim();
            s.AuthEndpoint = AuthService.Trim();

            s.Tenant = txtTenant.Text.Trim(); 
            s.AuthType = GetCurrentAuthType();
            
            if (s.AuthType == OpenSettings.AuthTypes.Keystone_v2_0)
            {
                s.TenantType = (cmbTenantType.SelectedIndex == 0) ? OpenSettings.TenantTypes.KeystoneID : OpenSettings.TenantTypes.ProperName;
                s.UseInternalUrls = chkUseInternalUrls.Checked;
            }
            else if (s.AuthType == OpenSettings.AuthTypes.Keystone_v3)
            {
                GetSettingsKeystoneV3(s);
            }
        }
        #endregion
    }
}
