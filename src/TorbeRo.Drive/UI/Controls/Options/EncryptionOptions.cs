/*
 * Edits the shared encryption settings for mapped drives and, where an account list is available,
 * whether encryption applies to each mapped drive. Init picks the settings source, loads it into
 * the EncryptionControl and sets the "use for accounts" checkbox from the drives' current flags;
 * while m_skipOnChanged is set the change handlers leave the data alone. After that, edits are
 * written into m_encryptionSettings and the drive objects as they happen, so Apply only clears the
 * changed flag. Any change asks for a service restart.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Shared.Controls;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options
{
    public partial class EncryptionOptions : BaseOptions
    {
        /// <summary>
        /// Holds a placeholder object until LoadEncryptionSettings replaces it with the Encryption
        /// of the chosen mapped-drive source.
        /// </summary>
        private EncryptionDrivesSettings m_encryptionSettings = new EncryptionDrivesSettings();
        private TorbeRo.Drive.Options.MappedDrives m_mappedDrives = null;
        /// <summary>
        /// Null means there is no account list, which hides the checkbox and makes its handler do
        /// nothing.
        /// </summary>
        private TorbeRo.Drive.Options.Accounts m_cloudAccounts = null;

        public EncryptionOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses the source in priority order: remote options when the Active Directory gateway
        /// is on (with no accounts), then the common mapped drives and accounts in License mode,
        /// loading them first if not yet loaded, and otherwise the local mapped drives and
        /// accounts. Each early return stops at the first source that set m_mappedDrives.
        /// </summary>
        private void LoadEncryptionSettings()
        {
            m_mappedDrives = null;
            if (AppContext.GetOptionsGateway().ActiveDirectoryGateway)
            {
                m_mappedDrives = AppContext.GetRemoteOptions();
                m_encryptionSettings = m_mappedDrives.Encryption;
                m_cloudAccounts = null;
            }

            if (m_mappedDrives != null)
                return;

            if (AppContext.GetProductCommonMode() == ProductCommonMode.License)
            {
                if (AppContext.GetCommonMappedDrives() == null)
                    AppContext.LoadCommonMappedDrives();

                m_mappedDrives = AppContext.GetCommonMappedDrives();
                m_encryptionSettings = m_mappedDrives.Encryption;
                m_cloudAccounts = AppContext.GetCommonAccounts();
            }

            if (m_mappedDrives != null)
                return;

            m_mappedDrives = AppContext.GetMappedDrives();
            m_encryptionSettings = m_mappedDrives.Encryption;
            m_cloudAccounts = AppContext.GetAccounts();
        }

        public override void Init()
        {
            m_skipOnChanged = true;
            LoadEncryptionSettings();

            // When encryption is off, the algorithm, key size and password in the control keep
            // whatever they held before.
            if (m_encryptionSettings.UseEncryption)
            {
                m_baseEncryption.EncryptionAlgorithm = m_encryptionSettings.EncryptionAlgorithm;
                m_baseEncryption.EncryptionKeySize = m_encryptionSettings.EncryptionKeySize;
                m_baseEncryption.Password = m_encryptionSettings.EncryptionPassword;
                m_baseEncryption.UseEncryption = true;
            }
            else
                m_baseEncryption.UseEncryption = false;

            ConfigurationUpdate();
            m_skipOnChanged = false;
            IsInit = true;
        }

        /// <summary>
        /// Sets the checkbox from the drives: unchecked when no drive encrypts, checked when all
        /// do, and indeterminate with a warning naming the others when only some do. For example,
        /// drive X encrypted and Y, Z not gives enabled 1 of 3, an indeterminate box and note text
        /// "Y, Z".
        /// </summary>
        private void ConfigurationUpdate()
        {
            m_noteControl.Visible = false;
            if (m_cloudAccounts == null)
            {
                m_chkUseForAccounts.Visible = false;
                return;
            }

            m_chkUseForAccounts.Checked = false;
            m_chkUseForAccounts.Enabled = m_baseEncryption.UseEncryption;

            // With no drives the box stays unchecked, enabled only if encryption is on.
            if (m_mappedDrives.MappedDriveCollection.Count == 0)
                return;

            int enabled = 0;
            var disabledDrives = new StringBuilder();

            foreach (MappedDriveSettings mappedDrive in m_mappedDrives.MappedDriveCollection)
                if (mappedDrive.UseEncryption)
                    enabled++;
                else
                {
                    disabledDrives.Append(disabledDrives.Length > 0 ? ", " : string.Empty);
                    disabledDrives.Append(mappedDrive.DriveLetter);
                }

            if (enabled == 0)
            {
                m_skipOnChanged = false;
                return;
            }

            // Any encrypted drive enables the box, even when encryption itself is off.
            m_chkUseForAccounts.Checked = true;
            m_chkUseForAccounts.Enabled = true;

            if (enabled == m_mappedDrives.MappedDriveCollection.Count)
                return;

            // tri-state

            m_chkUseForAccounts.CheckState = CheckState.Indeterminate;
            ShowMappedDriveWarning(disabledDrives);            
        }

        /// <summary>
        /// Reloads from the source, replacing whatever the controls currently show.
        /// </summary>
        public override void Refresh()
        {
            Init();
        }

        public override bool IsValid
        {
            get
            {
                if (!m_baseEncryption.IsValid)
                {
                    string error;
                    Control invalidControl;
                    // Copies the control's error text and offending control into the base fields
                    // so the caller can report them.
                    m_baseEncryption.GetInvalidState(out error, out invalidControl);
                    m_errorMessage = error;
                    m_invalidControl = invalidControl;
                    return false;
                }

                return true;
            }
        }

        public override bool Apply()
        {
            m_isChanged = false;
            return true;
        }

        public override bool IsRestartService
        {
            get { return true; }
        }

        private void m_baseEncryption_Changed(object sender, EventArgs e)
        {
            // This part runs even while m_skipOnChanged is set, so the algorithm selector and the
            // checkbox track the encryption switch during Init too.
            m_baseEncryption.DisableEncryptionAlgorithm = !m_baseEncryption.UseEncryption;

            m_chkUseForAccounts.Enabled = m_baseEncryption.UseEncryption;
            if (!m_chkUseForAccounts.Enabled)
                m_chkUseForAccounts.Checked = false;

            if (m_skipOnChanged)
                return;

            // Key fields are copied only while encryption is on, so turning it off keeps the last
            // algorithm, key size and password in the settings.
            if (m_baseEncryption.UseEncryption)
            {
                m_encryptionSettings.EncryptionAlgorithm = m_baseEncryption.EncryptionAlgorithm;
                m_encryptionSettings.EncryptionKeySize = m_baseEncryption.EncryptionKeySize;
                m_encryptionSettings.EncryptionPassword = m_baseEncryption.Password;
            }

            m_encryptionSettings.UseEncryption = m_baseEncryption.UseEncryption;

            OnChanged();
        }

        /// <summary>
        /// Applies the checkbox to every mapped drive whose account is found; drives with no
        /// matching account are skipped. Drives on SFTP or FTP accounts, matched by exact type,
        /// keep their UseEncryption; when the box is checked their letters go into the warning
        /// instead, and the indeterminate state is collapsed to plain checked or unchecked.
        /// </summary>
        private void m_chkUseForAccounts_CheckedChanged(object sender, EventArgs e)
        {
            if (m_skipOnChanged || m_cloudAccounts == null)
                return;

            var disabledDrivers = new StringBuilder();

            foreach (MappedDriveSettings mappedDrive in m_mappedDrives.MappedDriveCollection)
            {
                Settings settings = m_cloudAccounts.GetById(mappedDrive.AccountID);

                if (settings == null)
                    continue;

                var type = settings.GetType();
                if (type == typeof (SFTPSettings) || type == typeof (FtpSettings))
                {
                    m_chkUseForAccounts.CheckState = m_chkUseForAccounts.Checked
                        ? CheckState.Checked
                        : CheckState.Unchecked;

                    if (m_chkUseForAccounts.Checked)
                    {
                        disabledDrivers.Append(disabledDrivers.Length > 0 ? ", " : string.Empty);
                        disabledDrivers.Append(mappedDrive.DriveLetter);
                    }
                    continue;
                }

                mappedDrive.UseEncryption = m_chkUseForAccounts.Checked;
            }

            ShowMappedDriveWarning(disabledDrivers);

            OnChanged();
        }

        /// <summary>
        /// Hides the note first, so a call with an empty list clears an earlier warning.
        /// </summary>
        private void ShowMappedDriveWarning(StringBuilder disabledDrivers)
        {
            m_noteControl.Visible = false;
            if (disabledDrivers.Length > 0)
            {                
                m_noteControl.NoteText = disabledDrivers.ToString();
                m_noteControl.Visible = true;
            }
        }
    }
}
