/*
 * Dialog for adding a storage account, built on the account editor it derives from. Outside the
 * designer the constructor fills the storage combo box. Each selection change then shows the
 * storage's icon, sets the editor's cloud type and re-initialises the inherited options control.
 * One flag mutes the selection handler both while the list fills and during the handler's own run.
 * On OK the account is added to the current application's settings collection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Controls;

namespace TorbeRo.Drive.UI.Dialogs
{
    [Obfuscation]
    public class AddStorageAccount : EditStorageAccount
    {
        /// <summary>
        /// Set and cleared in pairs around each Init call, so that the handler ignores
        /// SelectedIndexChanged events those calls raise.
        /// </summary>
        private bool m_isSkipCloudTypeChanged = false;

        private IContainer components;
        private Panel cloudTypePanel;
        private PictureBox pictureCloudType;
        private Label lblCloudType;
        private StoragesComboBox cmbCloudTypes;

        public AddStorageAccount()
        {
            InitializeComponent();

            // In the designer the combo box stays empty and the selection handler never runs.
            if (DesignTimeHelper.IsInDesignMode(this))
                return;

            FillCloudTypes();
        }

        private void FillCloudTypes()
        {
            // Init changes the selection and raises SelectedIndexChanged, so the handler is muted
            // while the list is filled.
            m_isSkipCloudTypeChanged = true;

            cmbCloudTypes.Init();

            m_isSkipCloudTypeChanged = false;

            // Called once by hand after filling, so the icon and options match the first selected
            // storage.
            cmbCloudTypes_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void cmbCloudTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_isSkipCloudTypeChanged)
                return;

            // Changing the cloud type and re-initialising the options control may raise this event
            // again; the flag blocks that re-entry.
            m_isSkipCloudTypeChanged = true;

            pictureCloudType.Image = cmbCloudTypes.SelectedStorage.Image32;
            // The cloud type is set before the options control's Init, so Init runs after the type
            // has changed.
            SetCloudType(cmbCloudTypes.SelectedStorage.CloudType, false);

            m_accountOptionsControl.Init();

            m_isSkipCloudTypeChanged = false;
        }

        protected override void btnOK_Click(object sender, EventArgs e)
        {
            // The editor's checks and Apply run first; refused input keeps the dialog open.
            base.btnOK_Click(sender, e);
            if (DialogResult != DialogResult.OK)
                return;

            // The account is added only if absent, so confirming again does not list it twice.
            if (!AppContext.GetCurrent().SettingsCollection.Contains(m_accountSettings))
            {
                AppContext.GetCurrent().SettingsCollection.Add(m_accountSettings);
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

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddStorageAccount));
            this.cloudTypePanel = new Panel();
            this.pictureCloudType = new PictureBox();
            this.lblCloudType = new Label();
            this.cmbCloudTypes = new StoragesComboBox();
            this.ButtonsPanel.SuspendLayout();
            this.cloudTypePanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureCloudType)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            // 
            // btnOK
            // 
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // cloudTypePanel
            // 
            this.cloudTypePanel.Controls.Add(this.pictureCloudType);
            this.cloudTypePanel.Controls.Add(this.lblCloudType);
            this.cloudTypePanel.Controls.Add(this.cmbCloudTypes);
            resources.ApplyResources(this.cloudTypePanel, "cloudTypePanel");
            this.cloudTypePanel.Name = "cloudTypePanel";
            // 
            // pictureCloudType
            // 
            this.pictureCloudType.Image = TorbeRo.Drive.UI.Properties.Resources.amazon32;
            resources.ApplyResources(this.pictureCloudType, "pictureCloudType");
            this.pictureCloudType.Name = "pictureCloudType";
            this.pictureCloudType.TabStop = false;
            // 
            // lblCloudType
            // 
            resources.ApplyResources(this.lblCloudType, "lblCloudType");
            this.lblCloudType.Name = "lblCloudType";
            // 
            // cmbCloudTypes
            // 
            resources.ApplyResources(this.cmbCloudTypes, "cmbCloudTypes");
            this.cmbCloudTypes.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbCloudTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCloudTypes.FormattingEnabled = true;
            this.cmbCloudTypes.Name = "cmbCloudTypes";
            this.cmbCloudTypes.SelectedIndexChanged += new EventHandler(this.cmbCloudTypes_SelectedIndexChanged);
            // 
            // AddStorageAccount
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cloudTypePanel);
            this.Name = "AddStorageAccount";
            this.Controls.SetChildIndex(this.cloudTypePanel, 0);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.optionsPanel, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.cloudTypePanel.ResumeLayout(false);
            this.cloudTypePanel.PerformLayout();
            ((ISupportInitialize)(this.pictureCloudType)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
