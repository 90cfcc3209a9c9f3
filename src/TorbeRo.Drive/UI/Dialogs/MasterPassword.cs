/*
 * Asks for a password in a modal dialog. On OK it compares the hash that MasterPasswordCipher
 * computes from the entry with the hash passed in, and a mismatch keeps the dialog open. The
 * caller reads Password once the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// Asks for the master password of a protected settings file; OK only with the password whose
    /// hash the file holds.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class MasterPassword : BaseDialog
    {
        private readonly string m_hashCode;
        private readonly TextBox txtPassword;

        public MasterPassword(string hashCode)
        {
            ClientSize = new Size(334, 120);
            m_hashCode = hashCode;
            Text = "Master Password";
            var lblPassword = new Label { Text = "The settings are protected. Enter the master password:", Location = new Point(12, 12), AutoSize = true };
            txtPassword = new TextBox { Location = new Point(12, 36), Size = new Size(310, 20), UseSystemPasswordChar = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            btnOK.Click += btnOK_Click;
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty or null hash accepts any password, including an empty one.
            if (!string.IsNullOrEmpty(m_hashCode) && MasterPasswordCipher.GetHash(Password) != m_hashCode)
            {
                // Setting the result back to None keeps the modal dialog open.
                DialogResult = DialogResult.None;
                MessageBoxHelper.ShowWarning(this, "The master password is not correct.", Text);
                // Selecting the wrong entry lets the next keystrokes replace it.
                txtPassword.SelectAll();
                txtPassword.Focus();
            }
        }
    }
}
