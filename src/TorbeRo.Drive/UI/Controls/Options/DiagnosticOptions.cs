/*
 * Options page for diagnostic logging, where the user picks a logging level, a log folder and
 * whether callback debug filters are on. Init fills the controls from stored settings while change
 * handlers are muted. The handlers then enable dependent controls and raise OnChanged. IsValid
 * checks the folder, and Apply saves level and folder to the application configuration, repoints
 * the running logger and copies the logging settings onto the current mapped-drive helper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TorbeRo.Base;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.Properties;
using Localization;

// ReSharper disable once CheckNamespace
namespace TorbeRo.Drive.UI.Controls.Options
{
    public class DiagnosticOptions : BaseOptions
    {
        #region Private fields

        private LogSettings m_logSettings;
        private System.ComponentModel.IContainer components;
        private Button btnFindFolder;
        private Label lblLevel;
        private ComboBox cmbLevel;
        private TextBox txtLogFolder;
        private Label lblLogFolder;
        private LinkLabel lnkLogFolder;
        private FolderBrowserDialog folderBrowserDialog;
        private CheckBox cbDebugCallback;
        #endregion

        #region Constructor

        public DiagnosticOptions()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        public void SetLinkVisible(bool visible)
        {
            lnkLogFolder.Visible = visible;
        }

        /// <summary>
        /// Resolved on first read: the active helper's logging settings are preferred, the
        /// application configuration's settings are the fallback, and the result is cached for
        /// later reads.
        /// </summary>
        private LogSettings LogSettings
        {
            get
            {
                if (m_logSettings == null)
                {
                    if (AppContext.ActiveHelper != null)
                    {
                        m_logSettings = AppContext.ActiveHelper.Logging;
                    }

                    if (m_logSettings == null)
                    {
                        m_logSettings = AppConfiguration.Settings.Logging;
                    }
                }
                return m_logSettings;
            }
        }
        /// <summary>
        /// When the folder box is disabled, as when Min is chosen, the page is valid without
        /// checks. Otherwise a blank or whitespace-only folder fails, and the message and the
        /// offending control are recorded for the caller.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Reset on every read so an earlier failure does not persist after the folder is
                // filled in.
                m_isValid = true;

                if (!txtLogFolder.Enabled)
                {
                    return true;
                }

                if (string.IsNullOrEmpty(txtLogFolder.Text.Trim()))
                {
                    m_isValid = false;
                    m_errorMessage = Properties.Resources.strLogFileIsNotSpecified;
                    m_invalidControl = txtLogFolder;
                }

                return m_isValid;
            }
        }
        #endregion

        #region Public methods

        public override bool IsRestartService { get { return false; } }
        #endregion

        #region Public methods

        public override void Init()
        {
            // Mutes the change handlers while the controls are filled, so loading the stored
            // values does not mark the page as changed.
            m_skipOnChanged = true;
            AppLogger.Debug3(StringTable.Entry199());
            List<LogLevelItem> levels = new List<LogLevelItem>
            {
                new LogLevelItem(LoggingLevel.Min),
                new LogLevelItem(LoggingLevel.Info),
                new LogLevelItem(LoggingLevel.Debug)
            };
            // Trace is offered only when it is already the configured level, so it can be kept but
            // not newly chosen from this list.
            if (AppConfiguration.Settings.Logging.Level == LoggingLevel.Trace)
            {
                levels.Add(new LogLevelItem(LoggingLevel.Trace));
            }
            cmbLevel.DataSource = levels;
            // Detailed, Simple and Info count as compatible, so a stored Simple or Detailed level
            // selects the Info entry.
            cmbLevel.SelectedItem = levels.Find(new LogLevelItem(LogSettings.Level).IsCompatibleWith);
            // The level comes from the resolved LogSettings, while the folder is read from the
            // application configuration.
            txtLogFolder.Text = AppConfiguration.Settings.Logging.LogFolder;
            // The checkbox shows whether any callback filter is currently set.
            cbDebugCallback.Checked = !string.IsNullOrEmpty(LogSettings.CallbackFilter);
            // Here the checkbox is enabled for any level up to Debug in the enum's order; the
            // level handler enables it only for Debug itself.
            cbDebugCallback.Enabled = ((LogLevelItem)cmbLevel.SelectedValue).GetLevel() <= LoggingLevel.Debug;
            m_skipOnChanged = false;
            m_init = true;
        }

        public override bool Apply()
        {
            // Settings are saved first, then the running logger takes its file path and level from
            // the configuration.
            AppConfiguration.Settings.Logging.Level = ((LogLevelItem) cmbLevel.SelectedItem).GetLevel();
            AppConfiguration.Settings.Logging.LogFolder = txtLogFolder.Text;
            AppConfiguration.SaveSettings();
            TordaFenLogger.LogFileName = AppConfiguration.LogFilePath;
            TordaFenLogger.LoggingLevel = AppConfiguration.Settings.Logging.Level;

            // In common mode with a common helper present, that helper receives the settings;
            // otherwise the product helper does.
            TorbeRo.Drive.Options.MappedDrives currentMapped = AppContext.ProductCommonMode == ProductCommonMode.Common && AppContext.CommonHelper != null
                                       ? AppContext.CommonHelper
                                       : AppContext.ProductHelper;

            currentMapped.Logging.Level = AppConfiguration.Settings.Logging.Level;
            // The filters were already written to the configuration by the checkbox handler, so
            // these lines only copy them to the helper.
            currentMapped.Logging.FileFilter = AppConfiguration.Settings.Logging.FileFilter;
            currentMapped.Logging.CallbackFilter = AppConfiguration.Settings.Logging.CallbackFilter;
            m_isChanged = false;
            return true;
        }
        #endregion

        #region Event handlers

        void cmbLevel_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_skipOnChanged) return;
            // Choosing Min disables the folder controls, which also makes IsValid skip the folder
            // check.
            bool value = ((LogLevelItem)cmbLevel.SelectedValue).GetLevel() != LoggingLevel.Min;
            txtLogFolder.Enabled = value;
            btnFindFolder.Enabled = value;
            cbDebugCallback.Enabled = ((LogLevelItem)cmbLevel.SelectedValue).GetLevel() == LoggingLevel.Debug;
            // Unchecking here fires the checkbox handler, which clears both filters in the
            // configuration.
            if(!cbDebugCallback.Enabled) cbDebugCallback.Checked = false;
            OnChanged();
        }

        void btnFindFolder_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current folder; cancelling leaves the text and the changed
            // state untouched.
            folderBrowserDialog.SelectedPath = txtLogFolder.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtLogFolder.Text = folderBrowserDialog.SelectedPath;
                OnChanged();
            }
        }

        void lnkLogFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the diagnostic dialog with its own link to the log hidden.
            new Diagnostic{ShowLinkToLog = false}.ShowDialog(this);
        }

        void txtLogFolder_TextChanged(object sender, EventArgs e)
        {
           if (m_skipOnChanged) return;
           OnChanged();
        }

        void cbDebugCallback_CheckedChanged(object sender, EventArgs e)

        {
            if (m_skipOnChanged) return;
            // The filters go into the configuration at once rather than in Apply; unchecking sets
            // both to null.
            AppConfiguration.Settings.Logging.FileFilter = cbDebugCallback.Checked ? StringTable.Entry200() : null;
            AppConfiguration.Settings.Logging.CallbackFilter = cbDebugCallback.Checked ? StringTable.Entry201() : null;
            OnChanged();
        }
        #endregion

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Layout is suspended while the controls are created, named, wired and given their
        /// resources, then resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticOptions));
            btnFindFolder = new Button();
            lnkLogFolder = new LinkLabel();
            lblLogFolder = new Label();
            txtLogFolder = new TextBox();
            cmbLevel = new ComboBox();
            lblLevel = new Label();
            folderBrowserDialog = new FolderBrowserDialog();
            cbDebugCallback = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            panel.SuspendLayout();
            topPanel.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(lblDescription, StringTable.Entry31());
            resources.ApplyResources(line, StringTable.Entry202());
            panel.Controls.Add(cbDebugCallback);
            panel.Controls.Add(lblLevel);
            panel.Controls.Add(cmbLevel);
            panel.Controls.Add(txtLogFolder);
            panel.Controls.Add(lblLogFolder);
            panel.Controls.Add(lnkLogFolder);
            panel.Controls.Add(btnFindFolder);
            resources.ApplyResources(panel, StringTable.Entry203());
            resources.ApplyResources(topPanel, StringTable.Entry204());
            resources.ApplyResources(btnFindFolder, StringTable.Entry194());
            btnFindFolder.Name = StringTable.Entry194();
            btnFindFolder.UseVisualStyleBackColor = true;
            btnFindFolder.Click += new EventHandler(btnFindFolder_Click);
            resources.ApplyResources(lnkLogFolder, StringTable.Entry205());
            lnkLogFolder.Name = StringTable.Entry205();
            lnkLogFolder.TabStop = true;
            lnkLogFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkLogFolder_LinkClicked);
            resources.ApplyResources(lblLogFolder, StringTable.Entry206());
            lblLogFolder.Name = StringTable.Entry206();
            resources.ApplyResources(txtLogFolder, StringTable.Entry207());
            txtLogFolder.Name = StringTable.Entry207();
            txtLogFolder.TextChanged += new EventHandler(txtLogFolder_TextChanged);
            resources.ApplyResources(cmbLevel, StringTable.Entry208());
            cmbLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbLevel.FormattingEnabled = true;
            cmbLevel.Name = StringTable.Entry208();
            cmbLevel.SelectedValueChanged += new EventHandler(cmbLevel_SelectedValueChanged);
            resources.ApplyResources(lblLevel, StringTable.Entry209());
            lblLevel.Name = StringTable.Entry209();
            resources.ApplyResources(folderBrowserDialog, StringTable.Entry210());
            resources.ApplyResources(cbDebugCallback, StringTable.Entry211());
            cbDebugCallback.Name = StringTable.Entry211();
            cbDebugCallback.UseVisualStyleBackColor = true;
            cbDebugCallback.CheckedChanged += new EventHandler(cbDebugCallback_CheckedChanged);
            Name = StringTable.Entry212();
            resources.ApplyResources(this, StringTable.Entry14());
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            panel.ResumeLayout(false);
            panel.PerformLayout();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        #region Nested types

        public class LogLevelItem
        {
            private readonly LoggingLevel m_Level;
            private readonly string m_LocalizedString;

            public LoggingLevel GetLevel()
            {
                return m_Level;
            }

            /// <summary>
            /// The display text is looked up once here; ToString returns it, and that is what the
            /// combo box shows.
            /// </summary>
            public LogLevelItem(LoggingLevel level)
            {
                m_LocalizedString = StatusTexts.GetLoggingLevelText(level);
                m_Level = level;
            }

            /// <summary>
            /// Used as the Find predicate in Init. Equal levels match, and so does any pair from
            /// Detailed, Simple and Info. For example, Simple against Info returns true, while
            /// Debug against Info returns false.
            /// </summary>
            public bool IsCompatibleWith(LogLevelItem value)
            {
                if (GetLevel() == value.GetLevel())
                    return true;

                if (
                    ((GetLevel() == LoggingLevel.Detailed || GetLevel() == LoggingLevel.Simple || GetLevel() == LoggingLevel.Info) &&
                     (value.GetLevel() == LoggingLevel.Detailed || value.GetLevel() == LoggingLevel.Simple ||
                      value.GetLevel() == LoggingLevel.Info)))
                    return true;
                return false;
            }

            public override string ToString()
            {
                return m_LocalizedString;
            }
        }
        #endregion
    }
}
