/*
 * Edits encryption settings: an on/off box that enables the algorithm, key size, password,
 * confirmation and file-name options, plus validation of the two password boxes. Each control's
 * change handler funnels into OnChanged, which raises Changed unless Load has set m_loading, so
 * setting a property from code does not report a change. UpdateEnabled runs from the constructor,
 * from the on/off box's handler and from the setters that affect it, and keeps the enabled states
 * in line with the checkbox and DisableEncryptionAlgorithm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// Encryption on/off, the algorithm and key size, and the password typed twice.
    /// </summary>
    public class EncryptionControl : UserControl
    {
        private readonly CheckBox chkUseEncryption;
        private readonly ComboBox cmbAlgorithm;
        private readonly ComboBox cmbKeySize;
        private readonly TextBox txtPassword;
        private readonly TextBox txtConfirm;
        private readonly CheckBox chkFileNames;
        private readonly Label lblAlgorithm;
        private bool m_disableAlgorithm;
        private bool m_loading;

        public event EventHandler Changed;

        public EncryptionControl()
        {
            chkUseEncryption = new CheckBox { Text = "Use encryption", Location = new Point(3, 3), AutoSize = true };
            lblAlgorithm = new Label { Text = "Algorithm:", Location = new Point(3, 33), AutoSize = true };
            cmbAlgorithm = new ComboBox { Location = new Point(100, 30), Size = new Size(110, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            // Every enum value is offered in declared order, as boxed enum items that the
            // EncryptionAlgorithm getter casts back.
            foreach (EncryptionAlgorithm algorithm in Enum.GetValues(typeof(EncryptionAlgorithm)))
            {
                cmbAlgorithm.Items.Add(algorithm);
            }
            cmbKeySize = new ComboBox { Location = new Point(215, 30), Size = new Size(60, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            // Boxed ints, so EncryptionKeySize can cast SelectedItem straight back to int.
            cmbKeySize.Items.AddRange(new object[] { 128, 192, 256 });
            var lblPassword = new Label { Text = "Password:", Location = new Point(3, 61), AutoSize = true };
            txtPassword = new TextBox { Location = new Point(100, 58), Size = new Size(175, 20), UseSystemPasswordChar = true };
            var lblConfirm = new Label { Text = "Confirm:", Location = new Point(3, 89), AutoSize = true };
            txtConfirm = new TextBox { Location = new Point(100, 86), Size = new Size(175, 20), UseSystemPasswordChar = true };
            chkFileNames = new CheckBox { Text = "Encrypt file names", Location = new Point(3, 114), AutoSize = true, Visible = false };
            Controls.AddRange(new Control[] { chkUseEncryption, lblAlgorithm, cmbAlgorithm, cmbKeySize, lblPassword, txtPassword, lblConfirm, txtConfirm, chkFileNames });
            chkUseEncryption.CheckedChanged += (s, e) => { UpdateEnabled(); OnChanged(); };
            cmbAlgorithm.SelectedIndexChanged += (s, e) => OnChanged();
            cmbKeySize.SelectedIndexChanged += (s, e) => OnChanged();
            txtPassword.TextChanged += (s, e) => OnChanged();
            txtConfirm.TextChanged += (s, e) => OnChanged();
            chkFileNames.CheckedChanged += (s, e) => OnChanged();
            Size = new Size(290, 140);
            UpdateEnabled();
        }

        public bool AllowEmptyPasswords { get; set; }

        public bool ReturnNullPasswordWhenEcryptionIsOff { get; set; }

        public bool ShowEncryptionAlgorithm
        {
            get { return cmbAlgorithm.Visible; }
            set { cmbAlgorithm.Visible = cmbKeySize.Visible = lblAlgorithm.Visible = value; }
        }

        public bool DisableEncryptionAlgorithm
        {
            get { return m_disableAlgorithm; }
            set { m_disableAlgorithm = value; UpdateEnabled(); }
        }

        public bool ShowFileNameEncryption
        {
            get { return chkFileNames.Visible; }
            set { chkFileNames.Visible = value; }
        }

        public bool UseFileNameEncryption
        {
            get { return chkFileNames.Checked; }
            set { Load(() => chkFileNames.Checked = value); }
        }

        public bool UseEncryption
        {
            get { return chkUseEncryption.Checked; }
            // CheckedChanged fires only when the value changes, so UpdateEnabled is called here to
            // refresh the enabled states either way.
            set { Load(() => chkUseEncryption.Checked = value); UpdateEnabled(); }
        }

        public EncryptionAlgorithm EncryptionAlgorithm
        {
            // With nothing selected, this returns the enum's default value rather than failing the
            // cast.
            get { return cmbAlgorithm.SelectedItem == null ? default(EncryptionAlgorithm) : (EncryptionAlgorithm)cmbAlgorithm.SelectedItem; }
            set { Load(() => cmbAlgorithm.SelectedItem = value); }
        }

        public int EncryptionKeySize
        {
            // With nothing selected, the key size reads as 256.
            get { return cmbKeySize.SelectedItem == null ? 256 : (int)cmbKeySize.SelectedItem; }
            set { Load(() => cmbKeySize.SelectedItem = value); }
        }

        public string Password
        {
            // This is null only when encryption is off and ReturnNullPasswordWhenEcryptionIsOff is
            // set; with encryption off and the flag clear, the typed text still comes back.
            get { return !UseEncryption && ReturnNullPasswordWhenEcryptionIsOff ? null : txtPassword.Text; }
            // Fills both boxes, so a loaded password passes the match check.
            set { Load(() => { txtPassword.Text = value; txtConfirm.Text = value; }); }
        }

        public bool IsValid
        {
            get
            {
                string error;
                Control control;
                return !GetInvalidState(out error, out control);
            }
        }

        /// <summary>
        /// True with the message and the control to fix when the entries are not valid.
        /// </summary>
        public bool GetInvalidState(out string error, out Control invalidControl)
        {
            error = null;
            invalidControl = null;
            // With encryption off nothing else is checked, so any password text is accepted.
            if (!UseEncryption)
            {
                return false;
            }
            // With AllowEmptyPasswords set, an empty password and an empty confirmation pass.
            if (!AllowEmptyPasswords && txtPassword.Text.Length == 0)
            {
                error = "The encryption password cannot be empty.";
                invalidControl = txtPassword;
                return true;
            }
            // The ordinal comparison is case-sensitive: "Secret" against "secret" fails and points
            // the user at the confirmation box.
            if (!string.Equals(txtPassword.Text, txtConfirm.Text, StringComparison.Ordinal))
            {
                error = "The passwords do not match.";
                invalidControl = txtConfirm;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the setter with m_loading set: handlers that fire during it still run, such as
        /// UpdateEnabled, but OnChanged raises nothing.
        /// </summary>
        private void Load(Action set)
        {
            m_loading = true;
            set();
            m_loading = false;
        }

        private void UpdateEnabled()
        {
            bool on = chkUseEncryption.Checked;
            // The algorithm and key size need encryption on and DisableEncryptionAlgorithm off;
            // the other fields follow the checkbox alone.
            cmbAlgorithm.Enabled = cmbKeySize.Enabled = on && !m_disableAlgorithm;
            txtPassword.Enabled = txtConfirm.Enabled = chkFileNames.Enabled = on;
        }

        private void OnChanged()
        {
            if (!m_loading && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
