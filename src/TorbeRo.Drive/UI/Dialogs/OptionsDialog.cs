using System;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Controls.Options;
using TorbeRo.Drive.UI.Controls.Options.Accounts;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// The options window: one tab per options page. OK and Apply save the pages through the
    /// facade; Cancel drops what the pages changed by reading the settings again.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class OptionsDialog : BaseTabForm
    {
        public event EventHandler RestartService;

        public OptionsDialog()
        {
            Text = AppContext.GetProductName() + " Options";
            ClientSize = new System.Drawing.Size(560, 560);
            tabGeneral.Text = "Accounts";
            AddPage(tabGeneral, new AccountsOptions());
            AddPage("Mapped Drives", new MappedDrives());
            AddPage("Advanced", new AdvancedOptions());
            AddPage("Bandwidth", new BandwidthOptions());
            AddPage("Encryption", new EncryptionOptions());
            AddPage("Upload Rules", new RulesOptions());
            AddPage("Diagnostic", new DiagnosticOptions());
            // The backup service's page belongs to managed builds (their accounts carry its sign-in).
            if (AppContext.IsManagedMode)
            {
                AddPage("Backup Service", new MBSOptions());
            }
            btnApply.Enabled = false;
            FormClosed += OptionsDialog_FormClosed;
            // Shown modeless (the tray), the window closes once OK or Cancel ended it.
            EventHandler closeWhenEnded = (s, e) => { if (!Modal && DialogResult != DialogResult.None) Close(); };
            btnOK.Click += closeWhenEnded;
            btnCancel.Click += closeWhenEnded;
        }

        /// <summary>
        /// True when the window may be shown.
        /// </summary>
        public bool Activation()
        {
            return !IsDisposed;
        }

        private void AddPage(string title, Control page)
        {
            var tabPage = new TabPage(title) { UseVisualStyleBackColor = true };
            tabControl.TabPages.Add(tabPage);
            AddPage(tabPage, page);
        }

        private static void AddPage(TabPage tabPage, Control page)
        {
            page.Dock = DockStyle.Fill;
            tabPage.Controls.Add(page);
        }

        protected override bool Apply(bool showErrorForAllPages)
        {
            if (!base.Apply(showErrorForAllPages))
            {
                return false;
            }
            try
            {
                AppContext.SaveAll();
            }
            catch (Exception ex)
            {
                AppLogger.Error2("Failed to save the options.", ex);
                MessageBoxHelper.ShowError(this, ex.Message, Text);
                return false;
            }
            btnApply.Enabled = false;
            return true;
        }

        protected override void Cancel()
        {
            base.Cancel();
            AppContext.Reload();
            AppContext.ReloadRules();
        }

        private void OptionsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _isRestartService && RestartService != null)
            {
                RestartService(this, EventArgs.Empty);
            }
        }
    }
}
