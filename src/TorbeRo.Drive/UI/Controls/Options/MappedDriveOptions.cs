/*
 * Edits one MappedDriveSettings. Init fills the controls from DriveSettings, or from a new object
 * when it is null, and Apply copies the values back into that same object. Metadata timestamp,
 * compression and encryption are edited in an advanced dialog on a clone held in m_advanced, which
 * Apply merges in. The letters offered are D to Z, minus those of other mapped drives. A page that
 * is new or edited sets RequestToMountDrive when applied, and SetPredeterminedAccount fixes the
 * account combo, which Init then leaves alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.Properties;

namespace TorbeRo.Drive.UI.Controls.Options
{
    /// <summary>
    /// Edits one mapped drive: letter, account, the bucket or folder it shows, label and mount
    /// options. Apply writes the values into DriveSettings (a new drive's object when none was
    /// given).
    /// </summary>
    [System.Reflection.Obfuscation]
    public class MappedDriveOptions : BaseOptions
    {
        private readonly ComboBox cmbLetter;
        private readonly SelectAccountComboBox cmbAccount;
        private readonly TextBox txtPath;
        private readonly Button btnBrowse;
        private readonly TextBox txtLabel;
        private readonly CheckBox chkMountAtStartup;
        private readonly CheckBox chkReadOnly;
        private readonly LinkLabel lnkAdvanced;
        private MappedDriveSettings m_driveSettings;
        /// <summary>
        /// Working copy for the advanced dialog; only its three advanced fields reach
        /// m_driveSettings, and only in Apply.
        /// </summary>
        private MappedDriveSettings m_advanced;
        private bool m_requestToMount;

        public MappedDriveOptions()
        {
            lblDescription.Text = "Map a bucket or folder of a storage account to a drive letter.";
            pictureBox.Image = Resources.accounts;
            cmbLetter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(60, 21) };
            cmbAccount = new SelectAccountComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(260, 21), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            txtPath = new TextBox { Size = new Size(226, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            btnBrowse = new Button { Text = "...", Size = new Size(28, 22), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            txtLabel = new TextBox { Size = new Size(260, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            chkMountAtStartup = new CheckBox { Text = "Mount at startup", AutoSize = true };
            chkReadOnly = new CheckBox { Text = "Read-only", AutoSize = true };
            lnkAdvanced = new LinkLabel { Text = "Advanced...", AutoSize = true };
            AddRow("Drive letter:", cmbLetter, 8);
            AddRow("Account:", cmbAccount, 36);
            AddRow("Bucket or folder:", txtPath, 64);
            // Placed after AddRow has positioned txtPath, since Right depends on its Location: 110
            // + 226 + 4 = 340.
            btnBrowse.Location = new Point(txtPath.Right + 4, 63);
            panel.Controls.Add(btnBrowse);
            AddRow("Volume label:", txtLabel, 92);
            chkMountAtStartup.Location = new Point(110, 122);
            chkReadOnly.Location = new Point(110, 146);
            lnkAdvanced.Location = new Point(110, 174);
            panel.Controls.AddRange(new Control[] { chkMountAtStartup, chkReadOnly, lnkAdvanced });
            // One handler for all simple controls; it goes through OnChanged, so it stays muted
            // while Init loads values.
            EventHandler changed = (s, e) => OnChanged();
            cmbLetter.SelectedIndexChanged += changed;
            cmbAccount.SelectedIndexChanged += changed;
            txtPath.TextChanged += changed;
            txtLabel.TextChanged += changed;
            chkMountAtStartup.CheckedChanged += changed;
            chkReadOnly.CheckedChanged += changed;
            btnBrowse.Click += btnBrowse_Click;
            lnkAdvanced.LinkClicked += lnkAdvanced_LinkClicked;
            Size = new Size(400, 260);
        }

        /// <summary>The drive edited; set it before Init to edit an existing drive.</summary>
        public MappedDriveSettings DriveSettings
        {
            get { return m_driveSettings; }
            set { m_driveSettings = value; }
        }

        /// <summary>Whether encryption is set up, so the advanced options may use it.</summary>
        public bool UseEncryptionEnabled { get; set; }

        /// <summary>After Apply: the drive is new or changed and should be (re)mounted.</summary>
        public bool RequestToMountDrive
        {
            get { return m_requestToMount; }
        }

        public override bool IsValid
        {
            get
            {
                // Cleared first so a message from an earlier failed check does not linger. Only
                // the first problem is reported, the letter before the account; the path and label
                // may be empty.
                m_errorMessage = null;
                m_invalidControl = null;
                if (cmbLetter.SelectedItem == null)
                {
                    m_errorMessage = "Choose a drive letter.";
                    m_invalidControl = cmbLetter;
                }
                else if (cmbAccount.SelectedAccount == null)
                {
                    m_errorMessage = "Choose a storage account.";
                    m_invalidControl = cmbAccount;
                }
                return m_errorMessage == null;
            }
        }

        public override void Init()
        {
            // Mutes OnChanged while the controls are set, so loading a drive doesn't count as an
            // edit.
            m_skipOnChanged = true;
            bool isNew = m_driveSettings == null;
            if (isNew)
            {
                // A new drive defaults to mounting at startup.
                m_driveSettings = new MappedDriveSettings { MountAtStartup = true };
            }
            // Needs m_driveSettings set first, because the drive's own letter is excluded from the
            // letters counted as used.
            FillLetters();
            // Skips re-initialising once SetPredeterminedAccount has filled and disabled the
            // combo; an empty or enabled combo gets the drive's account.
            if (cmbAccount.Items.Count == 0 || cmbAccount.Enabled)
            {
                cmbAccount.Init(FindAccount(m_driveSettings.AccountID));
            }
            txtPath.Text = m_driveSettings.Path ?? string.Empty;
            txtLabel.Text = m_driveSettings.VolumeLabel ?? string.Empty;
            chkMountAtStartup.Checked = m_driveSettings.MountAtStartup;
            chkReadOnly.Checked = m_driveSettings.ReadOnly;
            // Cloned so advanced edits stay off the drive until Apply.
            m_advanced = (MappedDriveSettings)m_driveSettings.Clone();
            m_skipOnChanged = false;
            // A new drive counts as changed from the start, so applying it unedited still requests
            // a mount.
            m_isChanged = isNew;
            // Called last; base.Init only sets m_init.
            base.Init();
        }

        /// <summary>
        /// The drive's account belongs to the other store: it is shown alone and can't be changed.
        /// </summary>
        public void SetPredeterminedAccount(Settings account)
        {
            // Replaces the list with this one account and disables the combo, so the Init below
            // finds it non-empty and disabled and keeps it.
            cmbAccount.Items.Clear();
            cmbAccount.Items.Add(new AccountComboBoxItem(account));
            cmbAccount.SelectedIndex = 0;
            cmbAccount.Enabled = false;
            Init();
        }

        public override bool Apply()
        {
            // Expects IsValid to have passed; with no account selected, reading ID throws
            // NullReferenceException.
            m_driveSettings.DriveLetter = (string)cmbLetter.SelectedItem;
            m_driveSettings.AccountID = cmbAccount.SelectedAccount.ID;
            m_driveSettings.Path = txtPath.Text.Trim();
            m_driveSettings.VolumeLabel = txtLabel.Text.Trim();
            m_driveSettings.MountAtStartup = chkMountAtStartup.Checked;
            m_driveSettings.ReadOnly = chkReadOnly.Checked;
            // Only these three fields come from the advanced copy; the rest of m_advanced is not
            // used.
            m_driveSettings.UseLastModifiedFromMetadata = m_advanced.UseLastModifiedFromMetadata;
            m_driveSettings.UseCompression = m_advanced.UseCompression;
            m_driveSettings.UseEncryption = m_advanced.UseEncryption;
            // Read before base.Apply, which clears m_isChanged; swapping the two lines would
            // always give false.
            m_requestToMount = m_isChanged;
            return base.Apply();
        }

        private void AddRow(string caption, Control control, int top)
        {
            // The caption sits 3 pixels lower than its control so the two texts line up.
            panel.Controls.Add(new Label { Text = caption, Location = new Point(8, top + 3), AutoSize = true });
            control.Location = new Point(110, top);
            panel.Controls.Add(control);
        }

        /// <summary>
        /// D: to Z: less the letters other drives use.
        /// </summary>
        private void FillLetters()
        {
            cmbLetter.Items.Clear();
            for (char letter = 'D'; letter <= 'Z'; letter++)
            {
                string name = letter.ToString();
                // The reference comparison skips the drive being edited, so its own letter stays
                // available; ignoring case means a drive on "e" blocks "E".
                bool used = AppContext.GetProductOptions().MappedDriveCollection.Exists(d => d != m_driveSettings && string.Equals(d.DriveLetter, name, StringComparison.OrdinalIgnoreCase));
                if (!used)
                {
                    cmbLetter.Items.Add(name);
                }
            }
            // Stored letters are upper-cased to match the list, so "e" selects "E". A missing or
            // unavailable letter falls back to the first free one. With all 23 letters in use,
            // nothing is selected and IsValid asks for a letter.
            int index = string.IsNullOrEmpty(m_driveSettings.DriveLetter) ? -1 : cmbLetter.Items.IndexOf(m_driveSettings.DriveLetter.ToUpperInvariant());
            cmbLetter.SelectedIndex = index >= 0 ? index : (cmbLetter.Items.Count > 0 ? 0 : -1);
        }

        private static Settings FindAccount(string id)
        {
            // A null or empty ID returns null without a lookup, so a new drive passes null to the
            // account combo.
            return string.IsNullOrEmpty(id) ? null : AppContext.Cloud.GetById(id);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Browsing needs an account to connect to; without one the click does nothing.
            Settings account = cmbAccount.SelectedAccount;
            if (account == null)
            {
                return;
            }
            using (var dialog = new BrowseFolder())
            {
                // The browser starts at the current path, trimmed.
                dialog.SetCloudInstance(CloudInstanceFactory.Create(account), txtPath.Text.Trim());
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    // Changing Text fires TextChanged and so marks the page changed.
                    txtPath.Text = dialog.SelectedPath;
                }
            }
        }

        private void lnkAdvanced_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dialog = new MappedDriveAdvancedOptionsDialog())
            {
                // The dialog gets its own clone, so cancelling leaves m_advanced as it was.
                dialog.SetSettings((MappedDriveSettings)m_advanced.Clone());
                dialog.SetEncryptionEnabled(UseEncryptionEnabled);
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    // Replaced only on OK, and then counted as an edit.
                    m_advanced = dialog.GetSettings();
                    OnChanged();
                }
            }
        }
    }
}
