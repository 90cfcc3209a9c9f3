/*
 * Lets the user enter a service account e-mail and pick a key file, and keeps the file's bytes as
 * base64 text. Edits to the e-mail box and any assignment of PrivateKey both go through OnChanged.
 * OnChanged raises Changed unless RawMode is set, so a caller loading saved values can set RawMode
 * first and clear it afterwards without firing the event. IsValid reports whether both parts are
 * present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A Google service account: its e-mail and the private key file the console gave for it.
    /// RawMode set while loading keeps Changed quiet.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class GoogleServiceAccountOptions : UserControl
    {
        private readonly TextBox txtEmail;
        private readonly TextBox txtKeyFile;
        private string m_privateKey;

        public event EventHandler Changed;

        public GoogleServiceAccountOptions()
        {
            Size = new Size(350, 56);
            var lblEmail = new Label { Text = "Service account e-mail:", Location = new Point(0, 6), AutoSize = true };
            txtEmail = new TextBox { Location = new Point(130, 3), Size = new Size(220, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            var lblKey = new Label { Text = "Private key file:", Location = new Point(0, 33), AutoSize = true };
            txtKeyFile = new TextBox { Location = new Point(130, 30), Size = new Size(190, 20), ReadOnly = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            var btnBrowse = new Button { Text = "...", Location = new Point(324, 29), Size = new Size(26, 22), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            txtEmail.TextChanged += (s, e) => OnChanged();
            btnBrowse.Click += btnBrowse_Click;
            Controls.AddRange(new Control[] { lblEmail, txtEmail, lblKey, txtKeyFile, btnBrowse });
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RawMode { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ServiceAccountEmail
        {
            // Trimmed, so an address typed with stray spaces reads back without them, and IsValid
            // treats a blank-only entry as empty.
            get { return txtEmail.Text.Trim(); }
            set { txtEmail.Text = value ?? string.Empty; }
        }

        /// <summary>The key file's content, base64.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PrivateKey
        {
            get { return m_privateKey; }
            set
            {
                m_privateKey = value;
                // A key set from code has no file name to show, so only a placeholder appears; the
                // browse handler then overwrites it with the path.
                txtKeyFile.Text = string.IsNullOrEmpty(value) ? string.Empty : "(key loaded)";
                OnChanged();
            }
        }

        public bool IsValid
        {
            // Both parts are needed: an e-mail of " " trims to length 0 and fails, and so does a
            // null or empty key.
            get { return ServiceAccountEmail.Length > 0 && !string.IsNullOrEmpty(m_privateKey); }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Key files (*.p12;*.json)|*.p12;*.json|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The whole file is read and encoded, so .p12 and .json keys are kept the same
                // way. Assigning through the property also raises Changed (unless RawMode) before
                // the path replaces the placeholder text.
                PrivateKey = Convert.ToBase64String(File.ReadAllBytes(dialog.FileName));
                txtKeyFile.Text = dialog.FileName;
            }
        }

        private void OnChanged()
        {
            // RawMode suppresses the event whichever edit triggered it.
            if (!RawMode && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
