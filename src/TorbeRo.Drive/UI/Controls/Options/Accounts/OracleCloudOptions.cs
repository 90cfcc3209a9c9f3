/*
 * Lets the user edit an account whose settings are an OracleCloudSettings, reusing the OpenStack
 * fields inherited from OpenStackOptions and adding a region drop-down. The constructor fills that
 * drop-down with one OracleCloudLocationItem per known location. Init copies stored settings into
 * the controls while m_skipOnChanged is set, and ApplySettings writes the controls back. Picking a
 * region recomputes the authentication endpoint from that region's location entry, so the endpoint
 * follows the region rather than being typed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public partial class OracleCloudOptions : OpenStackOptions
    {
        public OracleCloudOptions()
        {
            InitializeComponent();
             
            // The list is kept as the DataSource so Init can later cast it back to
            // List<OracleCloudLocationItem> and search it with Match.
            var list = new List<OracleCloudLocationItem>();
            
            foreach (LocationEntry location in global::Region.GetLocations().Values)
                list.Add(new OracleCloudLocationItem(location.GetRegion()));

            cmbOracleCloudLocation.DataSource = list;
            // Defaults to the second entry, so at least two locations must exist or ComboBox
            // throws an ArgumentOutOfRangeException.
            cmbOracleCloudLocation.SelectedIndex = 1;
            // Subscribed only after the default is set, so that first selection does not recompute
            // AuthService; the designer's ComboBox_SelectedIndexChanged is already attached and
            // still sees it.
            cmbOracleCloudLocation.SelectedIndexChanged += cmbOracleCloudLocation_SelectedIndexChanged;
        }
        
        protected override Settings CreateNewSettings()
        {
            // New accounts start in API-key mode with the tenant given as an ID.
            return new OracleCloudSettings
            {
                AuthType = OpenStackSettings.AuthTypes.ApiKey,
                TenantType = OpenStackSettings.TenantTypes.TenantId
            };
        }

        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;
            var oracleCloudSettings = (OracleCloudSettings)settings;
            DisplayName = oracleCloudSettings.Name;
            UserName = oracleCloudSettings.UserName;
            ApiKey = oracleCloudSettings.ApiKey;
            // Find calls Match on each list item, comparing by RegionId; when no item matches,
            // Find returns null and the selection is set to null.
            cmbOracleCloudLocation.SelectedItem = ((List<OracleCloudLocationItem>) 
                cmbOracleCloudLocation.DataSource).Find(
                    new OracleCloudLocationItem(new global::Region(oracleCloudSettings.OracleCloudRegion)).Match);
            AuthService = oracleCloudSettings.AuthEndpoint;
            chkUseInternalUrls.Checked = oracleCloudSettings.UseInternalUrls;

            SetKeyStoneToComboVersion(oracleCloudSettings.AuthType);
            txtTenant.Text = oracleCloudSettings.Tenant;
            // TenantId maps to index 1 and any other value to index 0, the inverse of the mapping
            // in ApplySettings.
            cmbTenantType.SelectedIndex = oracleCloudSettings.TenantType == OpenStackSettings.TenantTypes.TenantId ? 1 : 0;
            SetSettingsKeystoneV3(oracleCloudSettings);
            // Runs the region handler even when the selection above left the index unchanged, so
            // AuthService ends up derived from the region, replacing the value just set from
            // AuthEndpoint.
            cmbOracleCloudLocation_SelectedIndexChanged(null, EventArgs.Empty);
            m_skipOnChanged = false;
        }

        protected override void ApplySettings(Settings settings)
        {
            var oracleCloudSettings = (OracleCloudSettings)settings;
            oracleCloudSettings.Name = DisplayName;
            oracleCloudSettings.UserName = UserName;
            oracleCloudSettings.ApiKey = ApiKey;
            // Stores the code of the chosen region, the value Init later turns back into a Region.
            oracleCloudSettings.OracleCloudRegion = ((OracleCloudLocationItem) cmbOracleCloudLocation.SelectedItem).Location.GetCode();
            oracleCloudSettings.AuthEndpoint = AuthService;
            oracleCloudSettings.Tenant = txtTenant.Text.Trim();
            oracleCloudSettings.AuthType = GetCurrentAuthType();
            // Tenant type and the internal-URL flag are written only in tenant/password mode,
            // Keystone v3 fields only through GetSettingsKeystoneV3; in API-key mode neither is
            // touched and earlier values stay.
            if (oracleCloudSettings.AuthType == OpenStackSettings.AuthTypes.TenantPassword)
            {
                oracleCloudSettings.TenantType = cmbTenantType.SelectedIndex == 0
                    ? OpenStackSettings.TenantTypes.Tenant
                    : OpenStackSettings.TenantTypes.TenantId;
                oracleCloudSettings.UseInternalUrls = chkUseInternalUrls.Checked;
            }
            else if (oracleCloudSettings.AuthType == OpenStackSettings.AuthTypes.KeystoneV3)
                GetSettingsKeystoneV3(oracleCloudSettings);
        }

        #region Events

        void cmbOracleCloudLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item's Region is cast to RegionId to look up its LocationEntry, whose auth
            // endpoint becomes the field's text before the keystone path is appended.
            AuthService = global::Region.GetLocations()[(RegionId)((OracleCloudLocationItem)cmbOracleCloudLocation.SelectedItem).Location]
                .GetAuthEndpoint();
            AppendEndpointWithKeystonePath();
        }

        void lnkOracleCloudInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppHelpers.OpenUrlInBackground(Resources.linkOracleCloudInfo);
        }

        /// <summary>
        /// Shared handler wired in the designer; any change of selection marks the options as
        /// changed.
        /// </summary>
        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion

        [System.Reflection.Obfuscation]
        public class OracleCloudLocationItem
        {
            private readonly string m_name;
            public readonly global::Region Location;

            public OracleCloudLocationItem(global::Region location)
            {
                Location = location;
                m_name = global::Region.GetDisplayName(location);
            }

            public bool Match(OracleCloudLocationItem accountLocationItem)
            {
                return (RegionId)Location == (RegionId)accountLocationItem.Location;
            }

            public override string ToString()
            {
                return m_name;
            }
        }
    }
}
