/*
 * Edits the user name, API key and authentication endpoint of an account held in
 * OpenStackSettings. The display name and all three fields must be filled. When loading, the SSL
 * box is set from the endpoint's scheme.
 */
using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Editor of SoftLayer object storage accounts: user name, API key and the authentication endpoint.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class SoftLayerOptions : BaseAccountOptions
    {
        private readonly TextBox txtUserName;
        private readonly TextBox txtApiKey;
        private readonly TextBox txtEndpoint;

        public SoftLayerOptions()
        {
            txtUserName = AddTextRow("User name:", 0, false);
            txtApiKey = AddTextRow("API key:", 1, true);
            txtEndpoint = AddTextRow("Endpoint:", 2, false);
            // Three text rows are used, so the SSL box, Test button and import link sit beneath
            // the third row.
            btnTest.Location = new System.Drawing.Point(263, 154);
            lnkImport.Location = new System.Drawing.Point(13, 159);
            chkUseSSL.Location = new System.Drawing.Point(13, 128);
            m_nameOfExplorerFreeForImport = "TordaFen Explorer for SoftLayer";
            m_nameofExplorerProForImport = "TordaFen Explorer for SoftLayer PRO";
        }

        public override bool IsValid
        {
            get
            {
                return RequireFilled("Specify the display name, the user name, the API key and the endpoint.", txtName, txtUserName, txtApiKey, txtEndpoint);
            }
        }

        protected override Settings CreateNewSettings()
        {
            return CreateRegisteredSettings();
        }

        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;
            // A settings object of another type throws InvalidCastException here.
            var s = (OpenStackSettings)settings;
            DisplayName = s.Name;
            txtUserName.Text = s.UserName;
            txtApiKey.Text = s.ApiKey;
            txtEndpoint.Text = s.AuthEndpoint;
            chkUseSSL.Checked = string.IsNullOrEmpty(s.AuthEndpoint) || s.AuthEndpoint.StartsWith("https", System.StringComparison.OrdinalIgnoreCase);
            m_skipOnChanged = false;
        }

        protected override void ApplySettings(Settings settings)
        {
            var s = (OpenStackSettings)settings;
            s.Name = DisplayName;
            s.UserName = txtUserName.Text.Trim();
            s.ApiKey = txtApiKey.Text.Trim();
            // The endpoint, user name and API key are all trimmed before storing.
            s.AuthEndpoint = txtEndpoint.Text.Trim();
        }
    }
}
