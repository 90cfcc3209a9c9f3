/*
 * Options page for the file cache, folder-cache retention, worker thread count, an optional
 * gateway endpoint and master-password protection. Init copies stored values into the controls
 * while m_skipOnChanged is raised, and the change handlers call OnChanged as the user edits.
 * IsValid checks the endpoint and the password match. Apply writes the controls back into the
 * cache options, the app settings store and AppContext, then calls SaveAll. When the gateway
 * option is on, Init must run before Apply, because Apply uses the account that Init finds or
 * creates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base.Exceptions;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Properties;

namespace TorbeRo.Drive.UI.Controls.Options
{
    [System.Reflection.Obfuscation]
    public partial class AdvancedOptions : BaseOptions
    {
        /// <summary>
        /// Seconds put into the retention box when retention is switched on while the box reads 0.
        /// </summary>
        const int m_defaluFolderCacheRetentionSeconds = 5;
        /// <summary>
        /// Text shown in both password boxes when a password check is already stored; Apply takes
        /// this exact text to mean the password was left unchanged.
        /// </summary>
        const string defaultMasterPassword = "***";
        /// <summary>
        /// Gateway account that Init finds or creates; Apply rebuilds its SGSettings from the
        /// endpoint text.
        /// </summary>
        private Settings m_adAccount;

        public AdvancedOptions()
        {
            InitializeComponent();

            // Raising Maximum means Init's upper clamp never lowers a stored retention; only the
            // lower clamp to Minimum can change it.
            this.numFolderCacheRetention.Maximum = decimal.MaxValue;

            // The endpoint row is shown and enabled only when the gateway option is on.
            if (AppContext.Options.ActiveDirectoryGateway)
            {
                this.lblEndpoint.Visible = this.txtEndpoint.Visible = this.lblEndpoint.Enabled = this.txtEndpoint.Enabled = true;
            }

            // With the gateway on, the password panel sits below the endpoint row, at the endpoint
            // label's Y plus its height plus a 12 px gap; otherwise it sits at the thread-count
            // label's Y.
            this.panMasterPassword.Location = new Point(0,
                (AppContext.Options.ActiveDirectoryGateway ? lblEndpoint.Location.Y : lblThreadCount.Location.Y) + (AppContext.Options.ActiveDirectoryGateway ? lblEndpoint.Height + 12 : 0));
        }

        public override void Init()
        {
            AppLogger.Debug3("Load advanced settings");

            // Filling the controls fires their change handlers, so this flag stays raised until
            // every value is loaded.
            m_skipOnChanged = true;

            this.txtFileCacheDirectory.Text = this.CacheOptions.FileCacheDirectory;
            // A null limit means no limit. Bytes is loaded only when a limit exists; otherwise it
            // keeps the designer value of 1073741824.
            this.chkLimitSize.Checked = this.CacheOptions.CacheDirectoryLimit != null;
            if (chkLimitSize.Checked)
            {
                limitCache.Bytes = this.CacheOptions.CacheDirectoryLimit.Value;
            }

            // A positive expiry turns retention on and is clamped into the box's range, so 90
            // seconds shows as 90 with the box checked. Zero or a negative value turns retention
            // off.
            decimal interval = (decimal)this.CacheOptions.FolderCacheExpirationTime.TotalSeconds;
            if (interval > 0)
            {
                interval = Math.Max(interval, numFolderCacheRetention.Minimum);
                interval = Math.Min(interval, numFolderCacheRetention.Maximum);
                this.numFolderCacheRetention.Value = interval;
                this.chkFolderCacheRetention.Checked = true;
            }
            else
            {
                // Unchecking fires chkFolderCacheRetention_CheckedChanged, which disables the box
                // and blanks its text.
                this.numFolderCacheRetention.Value = 0;
                this.chkFolderCacheRetention.Checked = false;
            }

            if (AppContext.Options.ActiveDirectoryGateway)
            {
                // If no gateway account is stored, a new one using Windows authentication is added
                // to the user config here, before Apply runs.
                m_adAccount = AppContext.UserConfig.GetADAccount();
                txtEndpoint.Text = AppContext.Options.ActiveDirectoryGatewayEndpoint;
                if (m_adAccount == null)
                {
                    m_adAccount = new S3Settings();
                    m_adAccount.Name = Properties.Resources.strADGatewayAccountName;
                    AppContext.UserConfig.SettingsCollection.Add(m_adAccount);
                    m_adAccount.SGSettings = m_adAccount.CreateSGSettingsObject(AppContext.Options.ActiveDirectoryGatewayEndpoint);
                    m_adAccount.SGSettings.UseWindowsAuthentication = true;
                }
            }

            // Protection counts as on whenever a non-empty check value is stored. The password
            // itself is never loaded, so both boxes get the constant.
            this.cbxProtect.Checked = !String.IsNullOrEmpty(AppContext.GetMasterPasswordCheck());

            if (this.cbxProtect.Checked)
            {
                this.txtMasterPassword.Text = defaultMasterPassword;
                this.txtConfirmPassword.Text = defaultMasterPassword;
            }
            else
            {
                this.txtMasterPassword.Text = this.txtConfirmPassword.Text = String.Empty;
            }


            if (AppContext.ProductCommonMode == ProductCommonMode.BearShare || AppContext.Options.ActiveDirectoryGateway)
            {
                numThreadCount.Value = AppContext.MappedDriveSettings.QueueSettings.ThreadCount;
            }
            else
            {
                numThreadCount.Value = AppContext.MappedDriveSettings.QueueSettings.ThreadCount;
            }

            m_skipOnChanged = false;

            IsInit = true;
        }

        public override bool Apply()
        {
            AppLogger.Debug3("Apply advanced settings");

            // Mismatched passwords make Apply return false before anything is written.
            if (this.cbxProtect.Checked)
            {
                if (String.CompareOrdinal(txtMasterPassword.Text, txtConfirmPassword.Text) != 0)
                {
                    MessageBoxHelper.ShowError(this, Properties.Resources.strPasswordsNotMatch, "Saving master password options");
                    return false;
                }
                // A fresh GUID string is passed with the typed password to Settings.Encrypt, so
                // each new password stores a different check value.
                if (string.CompareOrdinal(defaultMasterPassword, txtMasterPassword.Text) != 0)
                {
                    AppContext.SetMasterPasswordCheck(Settings.Encrypt(Guid.NewGuid().ToString(), txtMasterPassword.Text));
                }
            }
            else
            {
                // An empty check value is what Init reads back as no protection.
                AppContext.SetMasterPasswordCheck(string.Empty);
            }

            TimeSpan folderCacheExpirationTime;

            if (this.chkFolderCacheRetention.Checked)
            {
                // The seconds value becomes a TimeSpan and is stored as a millisecond string
                // below, so 5 seconds is saved as "5000".
                folderCacheExpirationTime = TimeSpan.FromSeconds((double)this.numFolderCacheRetention.Value);
            }
            else
            {
                folderCacheExpirationTime = TimeSpan.FromMilliseconds(0);
            }

            // Kept so that a failed SaveAll can put the endpoint back.
            var oldEndpoint = AppContext.Options.ActiveDirectoryGatewayEndpoint;

            this.CacheOptions.FileCacheDirectory = txtFileCacheDirectory.Text;
            if (chkLimitSize.Checked)
            {
                this.CacheOptions.CacheDirectoryLimit = limitCache.Bytes;
            }
            else
            {
                this.CacheOptions.CacheDirectoryLimit = null;
            }
            this.CacheOptions.FolderCacheExpirationTimeMilliseconds = folderCacheExpirationTime.TotalMilliseconds.ToString();

            if (AppContext.Options.ActiveDirectoryGateway)
            {
                AppContext.Options.ActiveDirectoryGatewayEndpoint = txtEndpoint.Text.Trim();
                m_adAccount.SGSettings = m_adAccount.CreateSGSettingsObject(txtEndpoint.Text.Trim());
                m_adAccount.SGSettings.UseWindowsAuthentication = true;
            }

            // The thread count is written to the app settings store and to the mapped-drive queue
            // settings.
            AppSettingsProvider.Instance.Store.AdvancedOptions.ThreadCount = (int) this.numThreadCount.Value;

            if (!(AppContext.ProductCommonMode == ProductCommonMode.BearShare || AppContext.Options.ActiveDirectoryGateway))
            {
                AppContext.MappedDriveSettings.QueueSettings.ThreadCount = (int)this.numThreadCount.Value;
            }
            else
            {
                AppContext.MappedDriveSettings.QueueSettings.ThreadCount = (int)this.numThreadCount.Value;
            }

            // A failure restores only the endpoint and shows an error. The other values stay
            // changed in memory, and Apply still returns true.
            try
            {
                AppContext.SaveAll();
            }
            catch (Exception ex)
            {
                AppContext.Options.ActiveDirectoryGatewayEndpoint = oldEndpoint;
                txtEndpoint.Text = oldEndpoint;

                AppLogger.Error2("Failed to save Active Directory Bridge endopint.", ex);
                MessageBoxHelper.ShowError(this, string.Format("Failed to save Active Directory Bridge endopint:\r\n{0}", ex.Message), "Saving program options");
            }

            // Cleared after saving, whether or not SaveAll succeeded.
            m_isChanged = false;

            return true;
        }

        private void chkFolderCacheRetention_CheckedChanged(object sender, EventArgs e)
        {
            this.numFolderCacheRetention.Enabled = this.chkFolderCacheRetention.Checked;
            // On enabling, a value of 0 becomes 5 seconds. Text is rewritten because the disable
            // branch had blanked it.
            if (this.chkFolderCacheRetention.Checked)
            {
                if (this.numFolderCacheRetention.Value == 0)
                {
                    this.numFolderCacheRetention.Value = m_defaluFolderCacheRetentionSeconds;
                }
                this.numFolderCacheRetention.Text = this.numFolderCacheRetention.Value.ToString();
            }
            else
            {
                this.numFolderCacheRetention.Text = String.Empty;
            }

            this.OnChanged();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current path, and cancelling leaves it unchanged. Accepting
            // sets the text, and its TextChanged handler then calls OnChanged.
            this.folderBrowserDialog.SelectedPath = this.txtFileCacheDirectory.Text;
            if (this.folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            this.txtFileCacheDirectory.Text = this.folderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// Supplies the cache settings that Init reads and Apply writes, taken from the mapped
        /// drive settings.
        /// </summary>
        private CacheOptions CacheOptions
        {
            get
            {
                if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.Pro && AppContext.MappedDriveSettings != null)
                {
                    return AppContext.MappedDriveSettings.CacheOptions;
                }
                return AppContext.MappedDriveSettings.CacheOptions;
            }
        }

        private void cbxProtect_CheckedChanged(object sender, EventArgs e)
        {
            // The password labels and boxes can be edited only while protection is checked.
            this.lblMasterPassword.Enabled = this.lblConfirmPassword.Enabled = this.txtMasterPassword.Enabled = this.txtConfirmPassword.Enabled =
            this.cbxProtect.Checked;

            this.OnChanged();
        }

        private void txtFileCacheDirectory_TextChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void numFolderCacheRetention_ValueChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void txtMasterPassword_TextChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void txtConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void numThreadCount_ValueChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void chkLimitSize_CheckedChanged(object sender, EventArgs e)
        {
            limitCache.Enabled = this.chkLimitSize.Checked;
            // OnChanged is called only when m_isChanged is not already set.
            if (!m_isChanged)
            {
                this.OnChanged();
            }
        }

        private void limitCache_Changed(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void txtEndpoint_TextChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        /// <summary>
        /// The checks run in order: first a non-blank endpoint when the gateway is on, then
        /// matching passwords when protection is on. The first failure sets m_errorMessage and
        /// m_invalidControl and returns false.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (AppContext.Options.ActiveDirectoryGateway && string.IsNullOrEmpty(this.txtEndpoint.Text.Trim()))
                {
                    m_errorMessage = Properties.Resources.strEndpointIsNotSpecified;
                    m_invalidControl = this.txtEndpoint;
                    return false;
                }
                if (this.cbxProtect.Checked && String.CompareOrdinal(this.txtMasterPassword.Text, this.txtConfirmPassword.Text) != 0)
                {
                    m_errorMessage = Properties.Resources.strPasswordsNotMatch;
                    m_invalidControl = this.txtConfirmPassword;
                    return false;
                }
                return true;
            }
        }
    }
}
