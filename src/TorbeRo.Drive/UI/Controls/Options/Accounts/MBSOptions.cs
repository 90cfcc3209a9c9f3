/*
 * Account settings page for an MBS storage account. The user enters an email and password; the
 * control validates them, writes them to AppContext.Config.MbsSettings on Apply, and can connect
 * in the background to load the list of backup destinations. Editing either text box sets
 * DestNotFound, which clears the accounts grid and, while the advanced panel is shown, makes
 * IsValid fail until the update link is used. The update link calls RunConnect. Its
 * BackgroundWorker registers the connection and refreshes destinations off the UI thread, then
 * passes a ConnectionResult to the completion handler. That handler stores the settings, updates
 * and saves tasks, and raises SaveCompleted and SettingsApplied. m_skipOnChanged is the shared
 * flag that stops change handling while the code itself sets control values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;

using TorbeRo.Drive.Utils;
using TorbeRo.Drive.WebService.MBS;

using Localization;


namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public class MBSOptions : BaseAccountOptions
    {
        /// <summary>
        /// Private event, so callers subscribe through AddSaveCompleted and RemoveSaveCompleted. In
        /// the shown code it is raised only after a successful background connect.
        /// </summary>
        private event EventHandler SaveCompleted;

        private event EventHandler SettingsApplied;

        private event EventHandler ValidityChanged;

        /// <summary>
        /// Created lazily by the Worker property, which also attaches its handlers.
        /// </summary>
        private BackgroundWorker m_worker;
        /// <summary>
        /// True means the grid's accounts no longer match the credentials in the text boxes.
        /// </summary>
        private bool destNotFound;
        /// <summary>
        /// Text a box held when it got focus; OnTextBoxLeave compares against it.
        /// </summary>
        private string m_UserPasswordOld;

        private IContainer components;
        private Panel pDestGroup;
        private TextBox txtPassword;
        private Label lblPassword;
        private AccountsGrid ctrlServiceSpace;
        private DataGridViewImageColumn colImage;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colDescription;
        private Panel pEmail;
        private TextBox txtEmail;
        private Label lblEmail;
        private Panel pHSpace;
        protected LinkLabel updateLink;

        public void AddSaveCompleted(EventHandler value)
        {
            SaveCompleted += value;
        }

        public void RemoveSaveCompleted(EventHandler value)
        {
            SaveCompleted -= value;
        }

        public void AddSettingsApplied(EventHandler value)
        {
            SettingsApplied += value;
        }

        public void RemoveSettingsApplied(EventHandler value)
        {
            SettingsApplied -= value;
        }

        public void AddValidityChanged(EventHandler value)
        {
            ValidityChanged += value;
        }

        public void RemoveValidityChanged(EventHandler value)
        {
            ValidityChanged -= value;
        }

        /// <summary>
        /// Setting true clears the accounts grid at once. Setting false leaves the grid unchanged,
        /// and the grid is reloaded elsewhere.
        /// </summary>
        private bool DestNotFound
        {
            get { return destNotFound; }
            set
            {
                destNotFound = value;

                if (destNotFound) ctrlServiceSpace.ClearAccounts();
            }
        }

        [Browsable(false)]
        [Localizable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Email
        {
            // Trimmed, so an email of only spaces counts as empty in IsValid and Init; Password is
            // not trimmed.
            get { return txtEmail.Text.Trim(); }
            // Null is stored as an empty string, so the getter never returns null.
            set { txtEmail.Text = (value ?? string.Empty); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(false)]
        public string Password
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = (value ?? string.Empty); }
        }

        [Localizable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        private string UserPasswordOld
        {
            get { return m_UserPasswordOld; }
            set { m_UserPasswordOld = value; }
        }

        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowAdvanced
        {
            // ShowAdvanced mirrors the visibility of pHSpace, the panel holding the grid and the
            // update link.
            get { return pHSpace.Visible; }
            set
            {
                pHSpace.Visible = value;
                chkUseSSL.Visible = value;

                // Showing the panel reruns the layout so pHSpace sits below the proxy link.
                if (value) MBSOptions_Resize(this, EventArgs.Empty);
            }
        }

        public override bool IsValid
        {
            get
            {
                m_isValid = true;

                // Both fields empty: reports not valid, but sets no message and no control to
                // focus.
                if (String.IsNullOrEmpty(Email) && String.IsNullOrEmpty(Password))
                    return false;

                if (String.IsNullOrEmpty(Email))
                {
                    m_isValid = false;
                    m_errorMessage = Properties.Resources.strEmailIsNotSpecified;
                    m_invalidControl = txtEmail;
                    return m_isValid;
                }

                if (String.IsNullOrEmpty(Password))
                {
                    m_isValid = false;
                    m_errorMessage = Properties.Resources.strPasswordCannotBeEmpty;
                    m_invalidControl = txtPassword;
                    return m_isValid;
                }

                // Stale destinations block validity only when the advanced panel is visible.
                // Example: the user edits the password with the grid shown, OnTextBoxChanged sets
                // DestNotFound, and IsValid fails pointing at updateLink until a successful
                // connect or Apply resets the flag.
                if (DestNotFound && ShowAdvanced)
                {
                    m_isValid = false;
                    m_errorMessage = Properties.Resources.strStorageAccountsRequiresUpdating;
                    m_invalidControl = updateLink;
                    return m_isValid;
                }

                return m_isValid;
            }
        }

        public override bool IsRestartService
        {
            get
            {
                // Every change on this page asks for a service restart.
                return true;
            }
        }

        public MBSOptions()
        {
            // Stops the text boxes' TextChanged handlers from marking the page changed while the
            // designer code sets values.
            m_skipOnChanged = true;

            InitializeComponent();

            m_skipOnChanged = false;
        }

        public override void Init()
        {
            m_skipOnChanged = true;

            base.Init();
            if (AppContext.Config == null) throw new NullReferenceException(StringTable.Entry16());

            Email = AppContext.Config.MbsSettings.UserEmail;
            Password = AppContext.Config.MbsSettings.UserPassword;

            // With no stored credentials the grid is emptied instead of loading account types.
            if (String.IsNullOrEmpty(Email) && String.IsNullOrEmpty(Password))
            {
                ctrlServiceSpace.Rows.Clear();
            }
            else
            {
                ctrlServiceSpace.UpdateAccountTypes();
            }

            m_skipOnChanged = false;

            // Test and update link need both fields non-empty. Flags are re-enabled first, so
            // later user edits are tracked.
            btnTest.Enabled = Email.Length > 0 && Password.Length > 0;

            updateLink.Enabled = btnTest.Enabled;
        }

        protected override void OnChanged()
        {
            base.OnChanged();
            // Uses the raw Text, not the trimmed Email, so an email of spaces still enables the
            // button.
            btnTest.Enabled = txtEmail.Text.Length > 0 && txtPassword.Text.Length > 0;
        }

        public override bool Apply()
        {
            // When the control is disabled the credentials are not written, but the stale and
            // changed flags are still reset.
            if (this.Enabled)
            {
                AppContext.Config.MbsSettings.UserEmail = Email;
                AppContext.Config.MbsSettings.UserPassword = Password;
            }

            DestNotFound = false;
            m_isChanged = false;
            return base.Apply();
        }

        /// <summary>
        /// Button state is updated even during loading; only user edits mark the page stale and
        /// changed.
        /// </summary>
        private void OnTextBoxChanged(object sender, EventArgs e)
        {
            btnTest.Enabled = txtEmail.Text.Length > 0 && txtPassword.Text.Length > 0;
            updateLink.Enabled = btnTest.Enabled;

            if (m_skipOnChanged)
				return;

            // Every keystroke in either box marks the destinations stale and clears the grid.
            DestNotFound = true;
            OnChanged();
        }

        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            if (m_skipOnChanged)
				return;

			UserPasswordOld = ((TextBox)sender).Text;
        }

        private void OnTextBoxLeave(object sender, EventArgs e)
        {
            if (m_skipOnChanged) 
				return;

			// Case-insensitive comparison, so a change only in letter case does not raise
			// OnChanged or mark destinations stale.
			if (!((TextBox)sender).Text.Equals(UserPasswordOld, StringComparison.OrdinalIgnoreCase))
            {
                OnChanged();
                DestNotFound = true;
            }

            UserPasswordOld = String.Empty;
        }

        /// <summary>
        /// Builds a temporary MbsSettings from the current fields and the rebranded endpoint. An
        /// exception is stored in e.Result instead of propagating, so the completion side tells
        /// failure from success by the result's type.
        /// </summary>
        protected override void m_worker_checkConnection(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker _worker = (BackgroundWorker)sender;
            try
            {
                var tmp = new MbsSettings()
                {
                    UserPassword = Password,
                    UserEmail = Email,
                    MBSRebranderEndpoint = AppContext.Config.MbsSettings.RebrandedServicesEndpoint
                };

                MbsService.TestConnectionRegister(tmp);
            }
            catch (Exception ermt)
            {
                e.Result = ermt;
            }

            if (_worker.CancellationPending)
                e.Cancel = true;
        }

        #region connect

        /// <summary>
        /// Created once with cancellation support; the Connect and ConnectCompleted handlers are
        /// attached only at creation.
        /// </summary>
        private BackgroundWorker Worker
        {
            get
            {
                if (m_worker == null)
                {
                    m_worker = new BackgroundWorker();
                    m_worker.WorkerSupportsCancellation = true;
                    m_worker.DoWork += new DoWorkEventHandler(m_worker_Connect);
                    m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_worker_ConnectCompleted);
                }

                return m_worker;
            }
        }

        private void RunConnect()
        {
            // Runs only when the advanced panel is visible; a click while a connect is running is
            // ignored.
            if (pHSpace.Visible && !Worker.IsBusy)
            {
                // The settings are captured on the UI thread and passed as the argument, so the
                // worker does not read the text boxes.
                Worker.RunWorkerAsync(new ConnectionSettings()
                {
                    UserPassword = Password,
                    UserEmail = Email,
                    MBSRebranderEndpoint = AppContext.Config.MbsSettings.RebrandedServicesEndpoint
                });
            }
        }


        /// <summary>
        /// Adds nothing to MbsSettings; it types the worker argument.
        /// </summary>
        private class ConnectionSettings : MbsSettings
        {
        }

        /// <summary>
        /// Carries the tested settings and the fetched destinations from the worker to the
        /// completion handler.
        /// </summary>
        private class ConnectionResult
        {
            private List<BackupDestination> m_destinations;
            private ConnectionSettings m_settings;

            public List<BackupDestination> GetDestinations()
            {
                return m_destinations;
            }

            public void SetDestinations(List<BackupDestination> destinations)
            {
                m_destinations = destinations;
            }

            public ConnectionSettings GetSettings()
            {
                return m_settings;
            }

            public void SetSettings(ConnectionSettings settings)
            {
                m_settings = settings;
            }
        }

        private void m_worker_Connect(object sender, DoWorkEventArgs e)
        {
            ConnectionSettings tmp = (ConnectionSettings)e.Argument;

            BackgroundWorker _worker = (BackgroundWorker)sender;
            Application.UseWaitCursor = true;
            try
            {
                // Registration must succeed before destinations are refreshed. A failure in either
                // step is logged and its exception becomes the result.
                MbsService.TestConnectionRegister(tmp);
                AppContext.Config.MbsSettings.RefreshDestinations();

                ConnectionResult result = new ConnectionResult();
                result.SetSettings(tmp);
                result.SetDestinations(AppContext.Config.MbsSettings.GetDestinations());
                e.Result = result;
            }
            catch (Exception ermt)
            {
                AppLogger.Error2(StringTable.Entry17(), ermt);
                e.Result = ermt;
            }

            // Cancellation is only noted after the work has finished; it does not interrupt the
            // calls above.
            if (_worker.CancellationPending)
                e.Cancel = true;
        }

        private void m_worker_ConnectCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                // Failure: clear the grid, show the error text and keep the destinations marked
                // stale.
                Exception ex = e.Result as Exception;
                if (ex != null)
                {
                    ctrlServiceSpace.ClearAccounts();
                    MessageBox.Show(this, string.Format(StringTable.Entry18(), ex.Message), FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DestNotFound = true;
                }
                else
                {
                    if (e.Result is ConnectionResult)
                    {
                        ConnectionResult result = e.Result as ConnectionResult;
                        AlarmDispatcher.GetInstance().ShowNotifyMessage(new AlarmMessage(StringTable.Entry19(), AlarmMessageType.Information), true);

                        // update remote account info
                        AppContext.Config.MbsSettings.UserEmail = result.GetSettings().UserEmail;
                        // The config's credentials are replaced only now, with the values that
                        // were tested, not with the text boxes' current contents.
                        AppContext.Config.MbsSettings.UserPassword = result.GetSettings().UserPassword;
                        AppContext.Config.MbsSettings.MBSRebranderEndpoint = result.GetSettings().MBSRebranderEndpoint;

                        // Tasks are updated with the new destinations and saved before the stale
                        // flag is cleared and listeners are notified.
                        MbsHelper.UpdateSettings(AppContext.Config, AppContext.TaskMgr, result.GetDestinations(), true);

                        AlarmDispatcher.GetInstance().ShowNotifyMessage(new AlarmMessage(StringTable.Entry20(), AlarmMessageType.Information), true);

                        AppContext.SaveTasks();
                        DestNotFound = false;

                        if (SaveCompleted != null) SaveCompleted(this, EventArgs.Empty);
                        if (SettingsApplied != null) SettingsApplied(this, EventArgs.Empty);
                    }
                }

                // Reached on success, or when the result was neither an exception nor a
                // ConnectionResult and DestNotFound was already false. Either way the grid reloads
                // and a message is shown.
                if (!DestNotFound)
                {
                    ctrlServiceSpace.UpdateAccountTypes();
                    MessageBox.Show(this, StringTable.Entry21(), FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // A disabled control is re-enabled and the suppression flag dropped; otherwise
            // OnChanged marks the page as modified.
            if (!Enabled)
            {
                Enabled = true;
                m_skipOnChanged = false;
            }
            else
                OnChanged();

            Application.UseWaitCursor = false;
        }
        #endregion

        private void updateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunConnect();
        }

        private void MBSOptions_Resize(object sender, EventArgs e)
        {
			// Stacks controls vertically with 10-pixel gaps. Example: pDestGroup at Y=80 with
			// height 50 puts btnTest at Y=140, and the proxy link 10 pixels below the button.
			panelDisplayName.Visible = false;

			btnTest.Location = new Point(btnTest.Location.X, pDestGroup.Location.Y + pDestGroup.Height + 10);
            lnkProxySettings.Location = new Point(lnkProxySettings.Location.X, btnTest.Location.Y + btnTest.Height + 10);

            pHSpace.Dock = DockStyle.None;
            pHSpace.Location = new Point(0, lnkProxySettings.Location.Y + lnkProxySettings.Height + 10);
            // pHSpace fills the rest of the panel, leaving room for chkUseSSL plus 5 pixels.
            pHSpace.Size = new Size(panel.Width, panel.Height - pHSpace.Top - chkUseSSL.Height - 5);

            lnkTestCertificate.Visible = false;
		}

        private void ctrlServiceSpace_SelectionChanged(object sender, EventArgs e)
        {
            // The SSL box stays disabled unless the selected row's settings give a definite
            // answer.
            chkUseSSL.Enabled = false;

            if (ctrlServiceSpace.SelectedRows.Count > 0)
            {
                DataGridViewRow row = ctrlServiceSpace.SelectedRows[0];
                // Each row stores its Settings object in a cell whose key comes from StringTable.
                Settings settings = (Settings)row.Cells[StringTable.Entry3()].Value;

				// Suppression keeps the programmatic Checked changes from running
				// chkUseSSL_CheckedChanged.
				m_skipOnChanged = true;

                chkUseSSL.Checked = false;
                chkUseSSL.Enabled = chkUseSSL.Checked;

                // Null means SSL use is unknown, so the box stays unchecked and disabled.
                bool? isUseSsl = MbsHelper.IsUseSSl(settings);
                if (isUseSsl != null)
                {
                    chkUseSSL.Checked = (bool)isUseSsl;
                    chkUseSSL.Enabled = true;
                }

                m_skipOnChanged = false;
            }
        }

        private void chkUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (m_skipOnChanged)
            {
                return;
            }

            // Only the first selected row is used; the grid does not allow multi-select.
            if (ctrlServiceSpace.SelectedRows.Count > 0)
            {
                DataGridViewRow row = ctrlServiceSpace.SelectedRows[0];
                Settings settings = (Settings)row.Cells[StringTable.Entry3()].Value;
                if (settings == null)
                {
                    return;
                }

                // The destination is found by the settings' ID in the config's list to get its
                // HTTPS and HTTP endpoints.
                BackupDestination destination = MbsHelper.GetAccountFromDestination(new Guid(settings.ID), AppContext.Config.MbsSettings.GetDestinations());

                try
                {
                    // On InvalidDataException the box is flipped back and disabled under
                    // suppression and a warning is logged. OnChanged still runs afterwards.
                    MbsHelper.SetUseSSl(chkUseSSL.Checked, destination.EndPointHTTPS, destination.EndPointHTTP, ref settings);
                }
                catch (InvalidDataException ide)
                {
                    m_skipOnChanged = true;
                    chkUseSSL.Checked = !chkUseSSL.Checked;
                    chkUseSSL.Enabled = false;
                    AppLogger.Warn3(ide.Message);
                    m_skipOnChanged = false;
                }

                OnChanged();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both text boxes share the same TextChanged, Enter and Leave handlers,
        /// and control names and resource keys come from StringTable.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MBSOptions));
            this.pDestGroup = new Panel();
            this.txtPassword = new TextBox();
            this.lblPassword = new Label();
            this.ctrlServiceSpace = new AccountsGrid();
            this.colImage = new DataGridViewImageColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.colDescription = new DataGridViewTextBoxColumn();
            this.pEmail = new Panel();
            this.txtEmail = new TextBox();
            this.lblEmail = new Label();
            this.pHSpace = new Panel();
            this.updateLink = new LinkLabel();
            this.panelDisplayName.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.pDestGroup.SuspendLayout();
            ((ISupportInitialize)(this.ctrlServiceSpace)).BeginInit();
            this.pEmail.SuspendLayout();
            this.pHSpace.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, StringTable.Entry22());
            // 
            // lnkImport
            // 
            resources.ApplyResources(this.lnkImport, StringTable.Entry23());
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, StringTable.Entry24());
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, StringTable.Entry25());
            // 
            // lnkProxySettings
            // 
            resources.ApplyResources(this.lnkProxySettings, StringTable.Entry26());
            // 
            // lnkTestCertificate
            // 
            resources.ApplyResources(this.lnkTestCertificate, StringTable.Entry27());
            // 
            // chkUseSSL
            // 
            resources.ApplyResources(this.chkUseSSL, StringTable.Entry28());
            this.chkUseSSL.CheckedChanged += new EventHandler(this.chkUseSSL_CheckedChanged);
            // 
            // panelDisplayName
            // 
            resources.ApplyResources(this.panelDisplayName, StringTable.Entry29());
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Properties.Resources.accounts;
            resources.ApplyResources(this.pictureBox, StringTable.Entry30());
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, StringTable.Entry31());
            // 
            // panel
            // 
            this.panel.Controls.Add(this.pHSpace);
            this.panel.Controls.Add(this.pDestGroup);
            this.panel.Controls.Add(this.pEmail);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            this.panel.Controls.SetChildIndex(this.pEmail, 0);
            this.panel.Controls.SetChildIndex(this.pDestGroup, 0);
            this.panel.Controls.SetChildIndex(this.pHSpace, 0);
            // 
            // pDestGroup
            // 
            this.pDestGroup.Controls.Add(this.txtPassword);
            this.pDestGroup.Controls.Add(this.lblPassword);
            resources.ApplyResources(this.pDestGroup, StringTable.Entry32());
            this.pDestGroup.Name = StringTable.Entry32();
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, StringTable.Entry33());
            this.txtPassword.Name = StringTable.Entry33();
            this.txtPassword.TextChanged += new EventHandler(this.OnTextBoxChanged);
            this.txtPassword.Enter += new EventHandler(this.OnTextBoxEnter);
            this.txtPassword.Leave += new EventHandler(this.OnTextBoxLeave);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, StringTable.Entry34());
            this.lblPassword.Name = StringTable.Entry34();
            // 
            // ctrlServiceSpace
            // 
            this.ctrlServiceSpace.AllowUserToAddRows = false;
            this.ctrlServiceSpace.AllowUserToDeleteRows = false;
            this.ctrlServiceSpace.AllowUserToResizeRows = false;
            this.ctrlServiceSpace.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ctrlServiceSpace.BackgroundColor = SystemColors.Window;
            this.ctrlServiceSpace.BorderStyle = BorderStyle.Fixed3D;
            this.ctrlServiceSpace.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.ctrlServiceSpace.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ctrlServiceSpace.ColumnHeadersVisible = false;
            this.ctrlServiceSpace.Columns.AddRange(new DataGridViewColumn[] {
                this.colImage,
                this.colName,
                this.colDescription});
            resources.ApplyResources(this.ctrlServiceSpace, StringTable.Entry35());
            this.ctrlServiceSpace.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.ctrlServiceSpace.MultiSelect = false;
            this.ctrlServiceSpace.Name = StringTable.Entry35();
            this.ctrlServiceSpace.ReadOnly = true;
            this.ctrlServiceSpace.RowHeadersVisible = false;
            this.ctrlServiceSpace.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ctrlServiceSpace.SelectionChanged += new EventHandler(this.ctrlServiceSpace_SelectionChanged);
            // 
            // colImage
            // 
            this.colImage.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colImage.DataPropertyName = StringTable.Entry0();
            this.colImage.FillWeight = 19F;
            resources.ApplyResources(this.colImage, StringTable.Entry36());
            this.colImage.Name = StringTable.Entry36();
            this.colImage.ReadOnly = true;
            this.colImage.Resizable = DataGridViewTriState.False;
            // 
            // colName
            // 
            this.colName.DataPropertyName = StringTable.Entry1();
            this.colName.FillWeight = 57.07183F;
            resources.ApplyResources(this.colName, StringTable.Entry37());
            this.colName.Name = StringTable.Entry37();
            this.colName.ReadOnly = true;
            // 
            // colDescription
            // 
            this.colDescription.DataPropertyName = StringTable.Entry2();
            this.colDescription.FillWeight = 103.6805F;
            resources.ApplyResources(this.colDescription, StringTable.Entry38());
            this.colDescription.Name = StringTable.Entry38();
            this.colDescription.ReadOnly = true;
            // 
            // pEmail
            // 
            this.pEmail.Controls.Add(this.txtEmail);
            this.pEmail.Controls.Add(this.lblEmail);
            resources.ApplyResources(this.pEmail, StringTable.Entry39());
            this.pEmail.Name = StringTable.Entry39();
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, StringTable.Entry40());
            this.txtEmail.Name = StringTable.Entry40();
            this.txtEmail.TextChanged += new EventHandler(this.OnTextBoxChanged);
            this.txtEmail.Enter += new EventHandler(this.OnTextBoxEnter);
            this.txtEmail.Leave += new EventHandler(this.OnTextBoxLeave);
            // 
            // lblEmail
            // 
            resources.ApplyResources(this.lblEmail, StringTable.Entry41());
            this.lblEmail.Name = StringTable.Entry41();
            // 
            // pHSpace
            // 
            this.pHSpace.Controls.Add(this.ctrlServiceSpace);
            this.pHSpace.Controls.Add(this.updateLink);
            resources.ApplyResources(this.pHSpace, StringTable.Entry42());
            this.pHSpace.Name = StringTable.Entry42();
            // 
            // updateLink
            // 
            resources.ApplyResources(this.updateLink, StringTable.Entry43());
            this.updateLink.Name = StringTable.Entry43();
            this.updateLink.TabStop = true;
            this.updateLink.UseCompatibleTextRendering = true;
            this.updateLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.updateLink_LinkClicked);
            // 
            // MBSOptions
            // 
            resources.ApplyResources(this, StringTable.Entry14());
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = StringTable.Entry44();
            this.Resize += new EventHandler(this.MBSOptions_Resize);
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.pDestGroup.ResumeLayout(false);
            this.pDestGroup.PerformLayout();
            ((ISupportInitialize)(this.ctrlServiceSpace)).EndInit();
            this.pEmail.ResumeLayout(false);
            this.pEmail.PerformLayout();
            this.pHSpace.ResumeLayout(false);
            this.pHSpace.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
