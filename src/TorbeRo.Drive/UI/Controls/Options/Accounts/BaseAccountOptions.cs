/*
 * Holds the layout and workflow shared by the account editors: a display name row, a Use SSL box,
 * a Test button, an Import link, and AddTextRow for a subclass's own fields. Init() loads
 * AccountSettings, creating one through CreateNewSettings when none is set, and Apply() writes the
 * fields back. Both go through the subclass's Init(Settings) and ApplySettings. The Test button
 * builds a separate settings object from the fields and lists its buckets on a background worker,
 * reporting the outcome in a message box and through TestComplited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Dialogs;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Base of the account editors: the display name row, the Test button and Import link, and the
    /// load/save of one account's settings through the editor's Init(Settings)/ApplySettings.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class BaseAccountOptions : BaseOptions
    {
        protected Panel panelDisplayName;
        protected TextBox txtName;
        protected Label lblName;
        protected Button btnTest;
        protected CheckBox chkUseSSL;
        protected LinkLabel lnkImport;
        protected LinkLabel lnkProxySettings;
        protected LinkLabel lnkTestCertificate;

        /// <summary>
        /// Program names for the import dialog; when null or empty, they aren't passed on.
        /// </summary>
        protected string m_nameOfExplorerFreeForImport;
        protected string m_nameofExplorerProForImport;

        /// <summary>
        /// Kept so that a click while a test is running is ignored.
        /// </summary>
        private BackgroundWorker m_testWorker;

        public event EventHandler TestComplited;

        public BaseAccountOptions()
        {
            lblName = new Label { Text = "Display name:", Location = new Point(10, 6), AutoSize = true, Name = "lblName" };
            txtName = new TextBox { Location = new Point(93, 3), Size = new Size(245, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "txtName" };
            panelDisplayName = new Panel { Location = new Point(0, 8), Size = new Size(350, 28), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "panelDisplayName" };
            panelDisplayName.Controls.Add(lblName);
            panelDisplayName.Controls.Add(txtName);
            chkUseSSL = new CheckBox { Text = "Use SSL", Location = new Point(13, 200), AutoSize = true, Name = "chkUseSSL" };
            btnTest = new Button { Text = "Test", Location = new Point(263, 226), Size = new Size(75, 23), Name = "btnTest" };
            lnkImport = new LinkLabel { Text = "Import...", Location = new Point(13, 231), AutoSize = true, Name = "lnkImport" };
            lnkProxySettings = new LinkLabel { Text = "Proxy settings", AutoSize = true, Visible = false, Name = "lnkProxySettings" };
            lnkTestCertificate = new LinkLabel { Text = "Test certificate", AutoSize = true, Visible = false, Name = "lnkTestCertificate" };
            panel.Controls.Add(panelDisplayName);
            panel.Controls.Add(chkUseSSL);
            panel.Controls.Add(btnTest);
            panel.Controls.Add(lnkImport);
            panel.Controls.Add(lnkProxySettings);
            panel.Controls.Add(lnkTestCertificate);

            // Toggling the SSL box counts as an edit, like typing.
            txtName.TextChanged += textBox_TextChanged;
            chkUseSSL.CheckedChanged += textBox_TextChanged;
            btnTest.Click += btnTest_Click;
            lnkImport.LinkClicked += lnkImport_LinkClicked;
        }

        /// <summary>
        /// Adds a labelled text box as the given row under the display name (rows from 0), and
        /// reports its edits as changes.
        /// </summary>
        protected TextBox AddTextRow(string label, int row, bool password)
        {
            // Rows start 44 px down, under the display name panel, and are 28 px apart: row 0 at
            // 44, row 1 at 72, row 2 at 100.
            int top = 44 + row * 28;
            var lbl = new Label { Text = label, Location = new Point(10, top + 3), AutoSize = true };
            var box = new TextBox { Location = new Point(103, top), Size = new Size(235, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, UseSystemPasswordChar = password };
            box.TextChanged += textBox_TextChanged;
            panel.Controls.Add(lbl);
            panel.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// A new account of the settings type registered for this editor's cloud type.
        /// </summary>
        protected Settings CreateRegisteredSettings()
        {
            // Indexing the table throws KeyNotFoundException if AccountCloudType isn't registered,
            // and CreateInstance needs the settings type to have a public parameterless
            // constructor.
            return (Settings)Activator.CreateInstance(Utils.CloudStorageHelper.StoragesResources[AccountCloudType].SettingsType);
        }

        public CloudType AccountCloudType { get; set; }

        /// <summary>
        /// The account being edited; Init creates a new one of the editor's type when none is set.
        /// </summary>
        public Settings AccountSettings { get; set; }

        public string DisplayName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Valid when none of the given boxes (null ones skipped) is empty; otherwise the first
        /// empty one is the invalid control and the message the error.
        /// </summary>
        protected bool RequireFilled(string errorMessage, params Control[] fields)
        {
            foreach (Control field in fields)
            {
                // Fields are checked in the order given, so with the display name listed first, a
                // missing name is reported before the other fields; whitespace alone counts as
                // empty.
                if (field != null && field.Text.Trim().Length == 0)
                {
                    m_errorMessage = errorMessage;
                    m_invalidControl = field;
                    return false;
                }
            }
            return true;
        }

        protected virtual Settings CreateNewSettings()
        {
            // The base supplies none, so an editor that doesn't override this loads nothing in
            // Init, and its Test passes null to the worker.
            return null;
        }

        protected virtual void Init(Settings settings)
        {
        }

        protected virtual void ApplySettings(Settings settings)
        {
        }

        public override void Init()
        {
            if (AccountSettings == null)
            {
                // A new account's values fill the fields; CreateNewSettings may still return null,
                // hence the second check.
                AccountSettings = CreateNewSettings();
            }
            if (AccountSettings != null)
            {
                Init(AccountSettings);
            }
            // Cleared after the fields are filled, because filling them raises the text handlers
            // that report changes.
            m_isChanged = false;
            base.Init();
        }

        public override bool Apply()
        {
            if (AccountSettings != null)
            {
                // Writes into the same object, so whoever holds AccountSettings sees the edits
                // once Apply runs.
                ApplySettings(AccountSettings);
            }
            return base.Apply();
        }

        protected void textBox_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Lists the buckets of the account as the editor now shows it; a failure is the result.
        /// </summary>
        protected virtual void m_worker_checkConnection(object sender, DoWorkEventArgs e)
        {
            // The exception is stored as the result rather than thrown, so the completed handler
            // finds it in e.Result.
            try
            {
                var settings = (Settings)e.Argument;
                new CloudAccount(settings).GetClient().ListBuckets();
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            if (m_testWorker != null && m_testWorker.IsBusy)
            {
                return;
            }
            // Built on a fresh object from the current fields, so unsaved edits reach the test but
            // not AccountSettings.
            Settings settings = CreateNewSettings();
            if (settings != null)
            {
                ApplySettings(settings);
            }
            // A new worker is made for each test; only the latest one is tracked for the busy
            // check.
            m_testWorker = new BackgroundWorker();
            m_testWorker.DoWork += m_worker_checkConnection;
            m_testWorker.RunWorkerCompleted += testWorker_RunWorkerCompleted;
            btnTest.Enabled = false;
            Cursor = Cursors.WaitCursor;
            m_testWorker.RunWorkerAsync(settings);
        }

        private void testWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            btnTest.Enabled = true;
            // Error is read first because Result throws when the worker ended with an error.
            // Either way, only an Exception counts as failure, so a null result means success.
            var error = (e.Error ?? e.Result) as Exception;
            string caption = FindForm() != null ? FindForm().Text : Text;
            if (error == null)
            {
                MessageBox.Show(this, "Connection succeeded.", caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, error.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Raised after the modal message box closes, for success and failure alike.
            if (TestComplited != null)
            {
                TestComplited(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads an account saved by another program into the editor; the edited account keeps its ID.
        /// </summary>
        private void lnkImport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dialog = new ImportSettings())
            {
                if (!string.IsNullOrEmpty(m_nameOfExplorerFreeForImport))
                {
                    dialog.NameOfExplorerFree = m_nameOfExplorerFreeForImport;
                }
                if (!string.IsNullOrEmpty(m_nameofExplorerProForImport))
                {
                    dialog.NameOfExplorerPro = m_nameofExplorerProForImport;
                }
                dialog.CloudType = AccountCloudType;
                // Cancelling, or OK without imported settings, changes nothing.
                if (dialog.ShowDialog(this) != DialogResult.OK || dialog.ImportedSettings == null)
                {
                    return;
                }
                // Only the fields are filled; AccountSettings stays the same object until Apply
                // writes into it. OnChanged follows because an editor may suppress change events
                // while filling.
                Init(dialog.ImportedSettings);
                OnChanged();
            }
        }
    }
}
