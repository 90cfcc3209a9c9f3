using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Controls.Options.Accounts;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// Edits one storage account in the editor registered for its cloud type; OK saves the
    /// editor's values into the account.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class EditStorageAccount : BaseDialog
    {
        protected Panel optionsPanel;
        protected BaseAccountOptions m_accountOptionsControl;
        protected Settings m_accountSettings;

        public EditStorageAccount()
        {
            optionsPanel = new Panel { Dock = DockStyle.Fill, Name = "optionsPanel" };
            Controls.Add(optionsPanel);
            optionsPanel.BringToFront();
            ClientSize = new Size(420, 484);
            Text = "Storage Account";
            // Mono closes a modal form as soon as a button sets its result, before the click
            // handler runs; OK closes the editor only once its checks pass.
            btnOK.DialogResult = DialogResult.None;
            // Subclasses wire OK to their own override in their designer code.
            if (GetType() == typeof(EditStorageAccount))
            {
                btnOK.Click += btnOK_Click;
            }
        }

        public Settings AccountSettings
        {
            get { return m_accountSettings; }
            set
            {
                m_accountSettings = value;
                SetCloudType(value.CloudType, false);
                m_accountOptionsControl.AccountSettings = value;
                m_accountOptionsControl.Init();
            }
        }

        /// <summary>
        /// Puts the editor of the given cloud type into the dialog, replacing any earlier one;
        /// with init set the editor loads at once.
        /// </summary>
        public void SetCloudType(CloudType cloudType, bool init)
        {
            if (m_accountOptionsControl != null)
            {
                optionsPanel.Controls.Remove(m_accountOptionsControl);
                m_accountOptionsControl.Dispose();
            }
            m_accountOptionsControl = (BaseAccountOptions)Activator.CreateInstance(CloudStorageHelper.StoragesResources[cloudType].SettingsControlType);
            m_accountOptionsControl.Dock = DockStyle.Fill;
            optionsPanel.Controls.Add(m_accountOptionsControl);
            m_accountOptionsControl.AccountCloudType = cloudType;
            if (init)
            {
                m_accountOptionsControl.Init();
            }
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            if (!m_accountOptionsControl.IsValid)
            {
                if (!string.IsNullOrEmpty(m_accountOptionsControl.ErrorMessage))
                {
                    MessageBoxHelper.ShowWarning(this, m_accountOptionsControl.ErrorMessage, Text);
                }
                m_accountOptionsControl.SetFocusToInvalidControl();
                return;
            }
            m_accountOptionsControl.Apply();
            m_accountSettings = m_accountOptionsControl.AccountSettings;
            DialogResult = DialogResult.OK;
        }
    }
}
