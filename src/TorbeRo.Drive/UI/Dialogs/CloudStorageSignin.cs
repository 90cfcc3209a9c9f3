/*
 * Lets the user pick an account from a saved settings source and turns it into a `Settings` object
 * for the current cloud type. There are three sources: the free explorer's `settings.list`, the
 * PRO explorer's `settings.list` (both under local application data), or any file the user browses
 * to. Setting `CloudType` runs `Init`, which disables the sources that are missing, picks a
 * default source and sets the OK state. The account list is read lazily when the combo box drops
 * down and is kept until the source or file path changes. On OK, a master password is requested if
 * the file demands one, and the chosen XML node is passed to the cloud type's importer.
 * `AccountComboBoxItem` wraps one `Settings` node so the combo box can show its name.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Client.Options;
using TorbeRo.Shared.Dialogs;
using Microsoft.Win32;

namespace TorbeRo.Drive.UI.Dialogs
{
    [Obfuscation]
    public class ImportSettings : BaseDialog
    {
        /// <summary>
        /// Filled from the `UseMasterPassword` node each time the account list is read.
        /// `btnOK_Click` uses it to decide whether to prompt for a password.
        /// </summary>
        private bool m_useMasterPassword;
        /// <summary>
        /// Set only when the master password is in use and a `HashCode` node exists. Otherwise it
        /// stays empty, and that value is what `MasterPassword` receives.
        /// </summary>
        private string m_hashCode;
        protected CloudType m_cloudType;
        /// <summary>
        /// True means the combo box must re-read the file on its next drop-down. It starts true so
        /// that the first open loads the list.
        /// </summary>
        protected bool m_refreshAccounts = true;
        /// <summary>
        /// Name of the cloud type's settings class, compared with each node's `xsi:type` to filter
        /// accounts.
        /// </summary>
        protected string m_settingsTypeName;
        /// <summary>
        /// Default explorer names. They are used both in the settings path and as the format
        /// argument of the radio button labels.
        /// </summary>
        private string m_nameOfExplorerFree = "Nimbus Explorer for Amazon S3";
        private string m_nameOfExplorerPro = "Nimbus S3 Explorer PRO";
        private string m_explorerFreeSettingsPath;
        private string m_explorerProSettingsPath;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label line;
        protected System.Windows.Forms.PictureBox pictureBox;
        protected System.Windows.Forms.Label lblDescription;
        protected System.Windows.Forms.RadioButton rbFromFreeware;
        protected System.Windows.Forms.RadioButton rbFromPRO;
        protected System.Windows.Forms.ComboBox cbxSelectAccount;
        protected System.Windows.Forms.Button btnBrowse;
        protected System.Windows.Forms.Label lblSelectAccount;
        protected System.Windows.Forms.TextBox txtImportFile;
        protected System.Windows.Forms.RadioButton rbFromFile;

        [Localizable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NameOfExplorerFree
        {
            // Null or empty values are ignored, so the default name stays. Set this before
            // `CloudType`: `Init` formats the label and caches the path.
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                m_nameOfExplorerFree = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(false)]
        public string NameOfExplorerPro
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                m_nameOfExplorerPro = value;
            }
        }

        protected string ExplorerFreeSettingsPath
        {
            get
            {
                // Computed once and cached, so later name changes do not alter an already built
                // path.
                if (string.IsNullOrEmpty(m_explorerFreeSettingsPath))
                {
                    // Result has the form LocalApplicationData\<free name>\settings.list.
                    m_explorerFreeSettingsPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        m_nameOfExplorerFree);
                    m_explorerFreeSettingsPath = Path.Combine(m_explorerFreeSettingsPath, "settings.list");
                }
                return m_explorerFreeSettingsPath;
            }
        }

        protected string ExplorerProSettingsPath
        {
            get
            {
                if (string.IsNullOrEmpty(m_explorerProSettingsPath))
                {
                    m_explorerProSettingsPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        m_nameOfExplorerPro);
                    m_explorerProSettingsPath = Path.Combine(m_explorerProSettingsPath, "settings.list");
                }
                return m_explorerProSettingsPath;
            }
        }

        protected string SettingsFilePath
        {
            get
            {
                // Free wins over PRO; otherwise the text box value is returned as typed, possibly
                // empty.
                if (rbFromFreeware.Checked) return ExplorerFreeSettingsPath;
                if (rbFromPRO.Checked) return ExplorerProSettingsPath;
                return txtImportFile.Text;
            }
        }

        #region public properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(false)]
        public CloudType CloudType
        {
            get { return m_cloudType; }
            // Assigning the cloud type triggers all source detection and label formatting. The
            // dialog is not ready until this is set.
            set
            {
                m_cloudType = value;
                Init();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(false)]
        public Settings ImportedSettings { get; protected set; }

        #endregion public properties

        public ImportSettings()
        {
            InitializeComponent();
        }

        private void Init()
        {
            pictureBox.Image = CloudStorageHelper.StoragesResources[m_cloudType].Image32;
            m_settingsTypeName = CloudStorageHelper.StoragesResources[m_cloudType].SettingsType.Name;

            // The designer text serves as a format string, with the explorer name as argument.
            rbFromFreeware.Text = string.Format(rbFromFreeware.Text, m_nameOfExplorerFree);
            rbFromPRO.Text = string.Format(rbFromPRO.Text, m_nameOfExplorerPro);

            // A source whose file is missing is disabled so it cannot be chosen.
            bool foundFreeware = !string.IsNullOrEmpty(ExplorerFreeSettingsPath) && FileUtils.Exists(ExplorerFreeSettingsPath);
            bool foundPRO = !string.IsNullOrEmpty(ExplorerProSettingsPath) && FileUtils.Exists(ExplorerProSettingsPath);

            if (!foundFreeware) rbFromFreeware.Enabled = false;
            if (!foundPRO) rbFromPRO.Enabled = false;

            // The designer pre-checks the free source. If it is missing, fall back to PRO, or to
            // the file option when PRO is missing too.
            if (!foundFreeware && foundPRO) rbFromPRO.Checked = true;
            if (!foundFreeware && !foundPRO) rbFromFile.Checked = true;

            OnChanged();
        }

        private void OnChanged()
        {
            // OK needs both a non-empty source path and a selected account; the file's existence
            // is not checked here.
            btnOK.Enabled =
                !String.IsNullOrEmpty(SettingsFilePath)
                &&
                cbxSelectAccount.SelectedItem != null;
        }

        protected virtual void cbxSelectAccount_DropDown(object sender, EventArgs e)
        {
            // List is already loaded for the current source, so reopening does not re-read the
            // file.
            if (!m_refreshAccounts) return;

            #region retrieving account settings

            try
            {
                // Cleared first, so a failed read leaves no stale accounts from an earlier source.
                cbxSelectAccount.Items.Clear();
                Cursor = Cursors.WaitCursor;
                SettingsFileStream fs = new SettingsFileStream(SettingsFilePath, FileMode.Open, FileAccess.Read);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(fs);

                System.Xml.XmlNamespaceManager namespaceManager = new System.Xml.XmlNamespaceManager(doc.NameTable);
                namespaceManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                // Exported files nest data under `ExportProfile/Data`, explorer settings files
                // under `Serializer`. `//` matches at any depth.
                string xmlNsPrefix = (rbFromFile.Checked) ? "//ExportProfile//Data//" : "//Serializer//";

                System.Xml.XmlNode node = doc.SelectSingleNode(xmlNsPrefix + "GeneralOptions//UseMasterPassword");
                // Reset before each read so a previous source's password state does not carry
                // over.
                m_useMasterPassword = false;
                m_hashCode = string.Empty;
                if (node != null)
                {
                    // `Convert.ToBoolean` accepts "True"/"False" in any case. Other text throws,
                    // which the catch below reports.
                    m_useMasterPassword = Convert.ToBoolean(node.InnerText);
                    if (m_useMasterPassword)
                    {
                        System.Xml.XmlNode hashCodeNode = doc.SelectSingleNode(xmlNsPrefix + "GeneralOptions//HashCode");
                        if (hashCodeNode != null)
                        {
                            m_hashCode = hashCodeNode.InnerText;
                        }
                    }
                }

                System.Xml.XmlNodeList nodelist =
                    doc.SelectNodes(xmlNsPrefix + "SettingsCollection//Settings", namespaceManager);

                foreach (System.Xml.XmlNode n in nodelist)
                {
                    // Skips accounts belonging to other cloud types.
                    if (n.Attributes["xsi:type"].Value != m_settingsTypeName) continue;
                    AccountComboBoxItem comboBoxItem = new AccountComboBoxItem(n);
                    cbxSelectAccount.Items.Add(comboBoxItem);
                }

                Cursor = Cursors.Default;

                // Cleared only after a full successful read, so after an error the next drop-down
                // tries again.
                m_refreshAccounts = false;
            }
            catch (Exception exception)
            {
                // Cursor is restored and the error shown; the list keeps whatever was added before
                // the failure.
                Cursor = Cursors.Default;
                MessageBoxHelper.ShowError(this, exception.Message, AppContext.GetProductName());
            }

            #endregion retrieving account settings
        }

        protected virtual void cbxSelectAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        protected virtual void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Changing source invalidates the list. Clearing items also clears the selection, so
            // OK becomes disabled.
            m_refreshAccounts = true;
            txtImportFile.Enabled = btnBrowse.Enabled = rbFromFile.Checked;
            cbxSelectAccount.Items.Clear();
            // Account selection is only blocked in file mode with an empty path.
            cbxSelectAccount.Enabled =
                lblSelectAccount.Enabled = (!rbFromFile.Checked || !string.IsNullOrEmpty(txtImportFile.Text));
            OnChanged();
        }

        #region action processing

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // Browsing starts in the user's documents folder and preselects the current path.
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                openFileDialog.FileName = txtImportFile.Text;
                openFileDialog.Filter = Resources.strConfigFileFilter;
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtImportFile.Text = openFileDialog.FileName;
                }
            }
        }

        private void txtImportFile_TextChanged(object sender, EventArgs e)
        {
            // A new path forces a re-read on the next drop-down.
            m_refreshAccounts = true;
            cbxSelectAccount.Enabled =
                lblSelectAccount.Enabled = (!rbFromFile.Checked || !string.IsNullOrEmpty(txtImportFile.Text));
            OnChanged();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string userPassword = string.Empty;
            // Prompt only when the last loaded file declared a master password.
            if (m_useMasterPassword)
            {
                using (var dialog = new MasterPassword(m_hashCode))
                {
                    DialogResult dr = dialog.ShowDialog(this);
                    if (dr != DialogResult.OK)
                    {
                        // Resetting `DialogResult` to None keeps the modal form open after a
                        // cancelled password prompt.
                        DialogResult = DialogResult.None;
                        return;
                    }
                    userPassword = dialog.Password;
                }
            }
            // The password is empty when none was needed. The caller reads the result from
            // `ImportedSettings` after the dialog closes.
            ImportedSettings =
                CloudStorageHelper.StoragesResources[m_cloudType].ImportAccountSettings(
                    ((AccountComboBoxItem)cbxSelectAccount.SelectedItem).XmlNode, userPassword);
        }

        #endregion action processing

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it applies resources, wires the event handlers and pre-checks the free
        /// source radio button.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportSettings));
            this.txtImportFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSelectAccount = new System.Windows.Forms.Label();
            this.cbxSelectAccount = new System.Windows.Forms.ComboBox();
            this.line = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.rbFromFreeware = new System.Windows.Forms.RadioButton();
            this.rbFromPRO = new System.Windows.Forms.RadioButton();
            this.rbFromFile = new System.Windows.Forms.RadioButton();
            this.ButtonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");

            resources.ApplyResources(this.txtImportFile, "txtImportFile");
            this.txtImportFile.Name = "txtImportFile";
            this.txtImportFile.TextChanged += new System.EventHandler(this.txtImportFile_TextChanged);

            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.lblSelectAccount, "lblSelectAccount");
            this.lblSelectAccount.Name = "lblSelectAccount";

            resources.ApplyResources(this.cbxSelectAccount, "cbxSelectAccount");
            this.cbxSelectAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSelectAccount.FormattingEnabled = true;
            this.cbxSelectAccount.Name = "cbxSelectAccount";
            this.cbxSelectAccount.DropDown += new System.EventHandler(this.cbxSelectAccount_DropDown);
            this.cbxSelectAccount.SelectedIndexChanged += new System.EventHandler(this.cbxSelectAccount_SelectedIndexChanged);

            resources.ApplyResources(this.line, "line");
            this.line.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.line.Name = "line";

            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;

            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";

            resources.ApplyResources(this.rbFromFreeware, "rbFromFreeware");
            this.rbFromFreeware.Checked = true;
            this.rbFromFreeware.Name = "rbFromFreeware";
            this.rbFromFreeware.TabStop = true;
            this.rbFromFreeware.UseVisualStyleBackColor = true;
            this.rbFromFreeware.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);

            resources.ApplyResources(this.rbFromPRO, "rbFromPRO");
            this.rbFromPRO.Name = "rbFromPRO";
            this.rbFromPRO.UseVisualStyleBackColor = true;
            this.rbFromPRO.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);

            resources.ApplyResources(this.rbFromFile, "rbFromFile");
            this.rbFromFile.Name = "rbFromFile";
            this.rbFromFile.UseVisualStyleBackColor = true;
            this.rbFromFile.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbFromFile);
            this.Controls.Add(this.rbFromPRO);
            this.Controls.Add(this.rbFromFreeware);
            this.Controls.Add(this.cbxSelectAccount);
            this.Controls.Add(this.lblSelectAccount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtImportFile);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.line);
            this.Controls.Add(this.pictureBox);
            this.Name = "ImportSettings";
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.line, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.txtImportFile, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.lblSelectAccount, 0);
            this.Controls.SetChildIndex(this.cbxSelectAccount, 0);
            this.Controls.SetChildIndex(this.rbFromFreeware, 0);
            this.Controls.SetChildIndex(this.rbFromPRO, 0);
            this.Controls.SetChildIndex(this.rbFromFile, 0);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.ButtonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    [Obfuscation]
    public class AccountComboBoxItem
    {
        private string m_name;
        private string m_accountID;
        private System.Xml.XmlNode m_xmlNode;

        public string AccountID
        {
            get { return m_accountID; }
        }

        public System.Xml.XmlNode XmlNode
        {
            get { return m_xmlNode; }
        }

        /// <summary>
        /// Text the combo box shows for this item.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Needs `Name` and `ID` child elements. If either is missing, the indexer returns null and
        /// this throws; the drop-down handler catches and reports it.
        /// </summary>
        public AccountComboBoxItem(System.Xml.XmlNode settingsXmlNode)
        {
            m_name = settingsXmlNode["Name"].InnerText;
            m_accountID = settingsXmlNode["ID"].InnerText;
            m_xmlNode = settingsXmlNode;
        }
    }
}
