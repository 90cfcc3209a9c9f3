/*
 * Dialog that creates or edits a mapped drive by hosting a `MappedDriveOptions` control. Assigning
 * `DriveSettings` switches it into edit mode. Without that, OK adds the resulting settings to the
 * product's `MappedDriveCollection`. On load the control is initialised either with the given
 * other account or with its defaults. OK availability then follows the control's validity.
 */
using System;

using System.ComponentModel;

using System.Data;
using System.Drawing;
using System.Net.Mime;
using System.Reflection;
using TorbeRo.Base;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Controls.Options;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Shared.Dialogs;

using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Dialogs
{
	[Obfuscation]
	public class MappedDriveDialog : BaseDialog
	{
		private MappedDriveSettings m_driveSettings;
        private System.ComponentModel.IContainer components;
        private MappedDriveOptions mappedDriveOptions;

        public bool UseEncryptionEnabled
        {
            get { return mappedDriveOptions.UseEncryptionEnabled; }
            set { mappedDriveOptions.UseEncryptionEnabled = value; }
        }

        /// <summary>
        /// Set this before showing the dialog, since both Load and OK depend on the mode it
        /// selects.
        /// </summary>
        public MappedDriveSettings DriveSettings
        {
            get {return m_driveSettings;}
            set 
            { 
                m_driveSettings = value;
                mappedDriveOptions.DriveSettings = value;
                m_isNewDrive = false;
            }
        }

        public Client.Options.Settings OtherAccount { get; set; }
        public bool RequestToMountDrive
        {
            get { return mappedDriveOptions.RequestToMountDrive; }
        }

        /// <summary>
        /// Stays true until `DriveSettings` is assigned.
        /// </summary>
        private bool m_isNewDrive = true;
        
		public MappedDriveDialog()
		{
		    InitializeComponent();
            SetFormCaption();
		}

        private void btnOK_Click(object sender, EventArgs e)
        {
            // `Apply` pushes the control's values into its settings before they are read back.
            mappedDriveOptions.Apply();
            m_driveSettings = mappedDriveOptions.DriveSettings;
            if (m_isNewDrive)
            {
                // Only new drives are added; edited ones are already in the collection or owned by
                // the caller.
                AppContext.GetProductOptions().MappedDriveCollection.Add(m_driveSettings);
            }
        }

        private void MappedDriveDialog_Load(object sender, EventArgs e)
        {
            // The predetermined account is used only when editing; new drives always start from
            // `Init`.
            if (!m_isNewDrive && OtherAccount != null)
            {
                mappedDriveOptions.SetPredeterminedAccount(OtherAccount);
            }
            else
            {
                mappedDriveOptions.Init();
            }
            // At load OK also requires a change; later `Changed` events check validity only.
            btnOK.Enabled = mappedDriveOptions.IsChanged && mappedDriveOptions.IsValid;
        }

        private void mappedDriveOptions_Changed(object sender, EventArgs e)
        {
            btnOK.Enabled = mappedDriveOptions.IsValid;
        }

        private void SetFormCaption()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MappedDriveDialog));
            // Caption is "<title> - <user name>", or the all-users text when the product runs in
            // all-users mode.
            this.Text = string.Format("{0} - {1}",
                                      resources.GetString("$this.Text"),
                                      (AppContext.GetCommonMode() != ProductCommonMode.AllUsers)
                                      ? Environment.UserName
                                      : Resources.strAllUsers);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MappedDriveDialog));
            this.mappedDriveOptions = new MappedDriveOptions();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.btnCancel, "btnCancel");

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            resources.ApplyResources(this.bottomLine, "bottomLine");

            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");

            resources.ApplyResources(this.mappedDriveOptions, "mappedDriveOptions");
            this.mappedDriveOptions.Name = "mappedDriveOptions";
            this.mappedDriveOptions.Changed += new System.EventHandler(this.mappedDriveOptions_Changed);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mappedDriveOptions);
            this.Name = "MappedDriveDialog";
            this.Load += new System.EventHandler(this.MappedDriveDialog_Load);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.mappedDriveOptions, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
