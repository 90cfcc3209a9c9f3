/*
 * Edits a Rackspace account: user name and API key rows from AddTextRow, plus a US/UK drop-down
 * placed where a third row would go. Fields are loaded from and written to RackSpaceSettings, and
 * a new account comes from the settings type registered for the editor's cloud type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Editor of Rackspace accounts: user name, API key and where the account is based.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class RackspaceOptions : BaseAccountOptions
    {
        private readonly TextBox txtUserName;
        private readonly TextBox txtApiKey;
        private readonly ComboBox cmbAccountType;

        public RackspaceOptions()
        {
            txtUserName = AddTextRow("User name:", 0, false);
            txtApiKey = AddTextRow("API key:", 1, true);
            panel.Controls.Add(new Label { Text = "Account:", Location = new Point(10, 103), AutoSize = true });
            // Top 100 is where AddTextRow's row 2 would start (44 + 2 × 28).
            cmbAccountType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(103, 100), Size = new Size(150, 21) };
            cmbAccountType.Items.AddRange(new object[] { Properties.Resources.strUSbased, Properties.Resources.strUKbased });
            cmbAccountType.SelectedIndex = 0;
            // Choosing another location counts as an edit.
            cmbAccountType.SelectedIndexChanged += textBox_TextChanged;
            panel.Controls.Add(cmbAccountType);
            chkUseSSL.Visible = false;
            // With the SSL box hidden, the button and link move up from the base's 226/231 to sit
            // below the three rows.
            btnTest.Location = new Point(263, 130);
            lnkImport.Location = new Point(13, 135);
            m_nameOfExplorerFreeForImport = "TordaFen Explorer for Rackspace";
            m_nameofExplorerProForImport = "TordaFen Explorer for Rackspace PRO";
        }

        public override bool IsValid
        {
            get
            {
                // With both the display name and the API key blank, txtName becomes the invalid
                // control, because it is checked first.
                return RequireFilled("Specify the display name, the user name and the API key.", txtName, txtUserName, txtApiKey);
            }
        }

        protected override Settings CreateNewSettings()
        {
            return CreateRegisteredSettings();
        }

        protected override void Init(Settings settings)
        {
            // Raised while the fields are filled, since each assignment triggers a handler that
            // calls OnChanged.
            m_skipOnChanged = true;
            var rack = (RackSpaceSettings)settings;
            DisplayName = rack.Name;
            txtUserName.Text = rack.UserName;
            txtApiKey.Text = rack.ApiKey;
            // Index 0 is US and 1 is UK, matching the order of the items; any type other than UK
            // shows as US.
            cmbAccountType.SelectedIndex = rack.AccountType == AccountType.UK ? 1 : 0;
            m_skipOnChanged = false;
        }

        protected override void ApplySettings(Settings settings)
        {
            var rack = (RackSpaceSettings)settings;
            rack.Name = DisplayName;
            rack.UserName = txtUserName.Text.Trim();
            rack.ApiKey = txtApiKey.Text.Trim();
            // Any index but 1 saves as US.
            rack.AccountType = cmbAccountType.SelectedIndex == 1 ? AccountType.UK : AccountType.US;
        }
    }
}
