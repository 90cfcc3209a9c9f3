/*
 * Edits an SFTPSettings account: server, port, user name, password, private key file and
 * keep-alive. The base class's SSL box is hidden. Init fills the controls with OnChanged muted,
 * and ApplySettings copies them back. The key file box is enabled only while the key box is
 * checked, and only then does IsValid require it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Editor of SFTP accounts: server and port, user, and a password or a private key file.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class SftpOptions : BaseAccountOptions
    {
        private readonly TextBox txtServer;
        private readonly NumericUpDown numPort;
        private readonly TextBox txtUserName;
        private readonly TextBox txtPassword;
        private readonly CheckBox chkUseKey;
        private readonly TextBox txtKeyFile;
        private readonly CheckBox chkKeepAlive;

        public SftpOptions()
        {
            txtServer = AddTextRow("Server:", 0, false);
            // The port uses a numeric box rather than a text row, so its label and box are placed
            // by hand between the Server and User name rows.
            panel.Controls.Add(new Label { Text = "Port:", Location = new Point(10, 75), AutoSize = true });
            // 1 to 65535 is the TCP port range; a new account shows 22.
            numPort = new NumericUpDown { Location = new Point(103, 72), Size = new Size(70, 20), Minimum = 1, Maximum = 65535, Value = 22 };
            numPort.ValueChanged += textBox_TextChanged;
            panel.Controls.Add(numPort);
            txtUserName = AddTextRow("User name:", 2, false);
            txtPassword = AddTextRow("Password:", 3, true);
            chkUseKey = new CheckBox { Text = "Use a private key file", Location = new Point(13, 158), AutoSize = true };
            chkUseKey.CheckedChanged += chkUseKey_CheckedChanged;
            panel.Controls.Add(chkUseKey);
            txtKeyFile = AddTextRow("Key file:", 5, false);
            // Starts disabled to match the unchecked key box; Init re-enables it by checking the
            // box when the account uses a key.
            txtKeyFile.Enabled = false;
            chkKeepAlive = new CheckBox { Text = "Keep alive", Location = new Point(13, 212), AutoSize = true };
            chkKeepAlive.CheckedChanged += textBox_TextChanged;
            panel.Controls.Add(chkKeepAlive);
            chkUseSSL.Visible = false;
            btnTest.Location = new Point(263, 238);
            lnkImport.Location = new Point(13, 243);
        }

        public override bool IsValid
        {
            get
            {
                // The key file box is passed only when a key is used, with null in its place
                // otherwise. The password is never required here.
                return RequireFilled("Specify the display name, the server, the user name and the key file when a key is used.", txtName, txtServer, txtUserName, chkUseKey.Checked ? txtKeyFile : null);
            }
        }

        protected override Settings CreateNewSettings()
        {
            return new SFTPSettings();
        }

        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;
            var s = (SFTPSettings)settings;
            DisplayName = s.Name;
            txtServer.Text = s.SFTPServer;
            // NumericUpDown throws when Value falls outside Minimum and Maximum, so the stored
            // port is clamped: 0 loads as 1, and 70000 loads as 65535.
            numPort.Value = Math.Max(1, Math.Min(65535, s.Port));
            txtUserName.Text = s.UserName;
            txtPassword.Text = s.Password;
            // Setting this to true raises CheckedChanged, which enables the key file box; the
            // OnChanged inside it is muted by m_skipOnChanged.
            chkUseKey.Checked = s.UsePublicKeyAuthentication;
            txtKeyFile.Text = s.PrivateKeyFilePath;
            chkKeepAlive.Checked = s.KeepAlive;
            m_skipOnChanged = false;
        }

        protected override void ApplySettings(Settings settings)
        {
            var s = (SFTPSettings)settings;
            s.Name = DisplayName;
            s.SFTPServer = txtServer.Text.Trim();
            s.Port = (int)numPort.Value;
            s.UserName = txtUserName.Text.Trim();
            // Unlike the other text fields, the password is not trimmed, here or in Init, so
            // leading and trailing spaces are kept.
            s.Password = txtPassword.Text;
            s.UsePublicKeyAuthentication = chkUseKey.Checked;
            s.PrivateKeyFilePath = txtKeyFile.Text.Trim();
            s.KeepAlive = chkKeepAlive.Checked;
        }

        private void chkUseKey_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the key file box only while a key is used, keeping it in step with what
            // IsValid requires.
            txtKeyFile.Enabled = chkUseKey.Checked;
            OnChanged();
        }
    }
}
