/*
 * Edits the access key, secret key and authentication choice of S3-style accounts: Init loads them
 * from an S3SettingsBase and ApplySettings writes them back. The IAM role box is shown only when
 * the settings object is an S3Settings. While that box is checked, both key boxes are disabled and
 * IsValid does not require them. Subclasses add their own fields through InitMore and ApplyMore,
 * which run at the end of each load and each save.
 */
using System;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Editor of Amazon S3 accounts: access key and secret key, or the machine's IAM role.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class S3Options : BaseAccountOptions
    {
        /// <summary>
        /// Protected so subclasses can read the keys and hide the role box.
        /// </summary>
        protected readonly System.Windows.Forms.TextBox txtAccessKey;
        protected readonly System.Windows.Forms.TextBox txtSecretKey;
        protected readonly System.Windows.Forms.CheckBox chkUseIamRole;

        public S3Options()
        {
            txtAccessKey = AddTextRow("Access key:", 0, false);
            txtSecretKey = AddTextRow("Secret key:", 1, true);
            // The role box sits under the two key rows, so the SSL box, Test button and import
            // link below are placed 26 pixels apart beneath it.
            chkUseIamRole = new System.Windows.Forms.CheckBox { Text = "Use the IAM role of this machine", Location = new System.Drawing.Point(13, 102), AutoSize = true };
            chkUseIamRole.CheckedChanged += chkUseIamRole_CheckedChanged;
            panel.Controls.Add(chkUseIamRole);
            chkUseSSL.Location = new System.Drawing.Point(13, 128);
            btnTest.Location = new System.Drawing.Point(263, 154);
            lnkImport.Location = new System.Drawing.Point(13, 159);
            m_nameOfExplorerFreeForImport = "TordaFen Explorer for Amazon S3";
            m_nameofExplorerProForImport = "TordaFen S3 Explorer PRO";
        }

        public override bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(DisplayName))
                {
                    m_errorMessage = "Specify the display name.";
                    m_invalidControl = txtName;
                    return false;
                }
                // Keys are checked only when the IAM role is not used, and trimming makes a key of
                // spaces count as empty; when both keys are empty, focus goes to the access key.
                if (!chkUseIamRole.Checked && (txtAccessKey.Text.Trim().Length == 0 || txtSecretKey.Text.Trim().Length == 0))
                {
                    m_errorMessage = "Specify the access key and the secret key.";
                    m_invalidControl = txtAccessKey.Text.Trim().Length == 0 ? txtAccessKey : txtSecretKey;
                    return false;
                }
                return true;
            }
        }

        protected override Settings CreateNewSettings()
        {
            return CreateRegisteredSettings();
        }

        protected override void Init(Settings settings)
        {
            m_skipOnChanged = true;
            // A settings object not derived from S3SettingsBase throws InvalidCastException here.
            var s3 = (S3SettingsBase)settings;
            DisplayName = s3.Name;
            txtAccessKey.Text = s3.AWSKey;
            txtSecretKey.Text = s3.AWSSecret;
            chkUseSSL.Checked = s3.UseSSL;
            var amazon = settings as S3Settings;
            chkUseIamRole.Visible = amazon != null;
            // Setting Checked raises CheckedChanged only when the value actually changes, which
            // enables or disables the key boxes; the OnChanged inside it is ignored while
            // m_skipOnChanged is set.
            chkUseIamRole.Checked = amazon != null && amazon.AmazonAuthType == AmazonAuthTypes.UseAwsIamRole;
            // Runs before m_skipOnChanged is cleared, so fields a subclass loads here do not mark
            // the page changed either.
            InitMore(s3);
            m_skipOnChanged = false;
        }

        protected override void ApplySettings(Settings settings)
        {
            var s3 = (S3SettingsBase)settings;
            s3.Name = DisplayName;
            // Keys are stored even when the IAM role is chosen, so unchecking the role later
            // brings the saved keys back on the next load.
            s3.AWSKey = txtAccessKey.Text.Trim();
            s3.AWSSecret = txtSecretKey.Text.Trim();
            s3.UseSSL = chkUseSSL.Checked;
            var amazon = settings as S3Settings;
            if (amazon != null)
            {
                // Only S3Settings carry an auth type; other S3SettingsBase types receive the keys
                // alone.
                amazon.AmazonAuthType = chkUseIamRole.Checked ? AmazonAuthTypes.UseAwsIamRole : AmazonAuthTypes.AccessKeys;
            }
            ApplyMore(s3);
        }

        protected virtual void InitMore(S3SettingsBase settings)
        {
        }

        protected virtual void ApplyMore(S3SettingsBase settings)
        {
        }

        private void chkUseIamRole_CheckedChanged(object sender, EventArgs e)
        {
            // The key boxes follow the role box: unchecked means the keys are typed and required.
            txtAccessKey.Enabled = txtSecretKey.Enabled = !chkUseIamRole.Checked;
            OnChanged();
        }
    }
}
