using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Shared.Controls;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Drive.UI.Controls.Options
{
    public partial class EncryptionOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private EncryptionControl m_baseEncryption;
        private CheckBox m_chkUseForAccounts;
        private NoteControl m_noteControl;

        protected override void Dispose(bool p_disposing)
        {
            if (p_disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(p_disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EncryptionOptions));
            this.m_baseEncryption = new EncryptionControl();
            this.m_chkUseForAccounts = new CheckBox();
            this.m_noteControl = new TorbeRo.Shared.Controls.NoteControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // m_panel
            // 
            this.panel.Controls.Add(this.m_noteControl);
            this.panel.Controls.Add(this.m_chkUseForAccounts);
            this.panel.Controls.Add(this.m_baseEncryption);
            // 
            // m_baseEncryption
            // 
            this.m_baseEncryption.AllowEmptyPasswords = false;
            this.m_baseEncryption.DisableEncryptionAlgorithm = true;
            resources.ApplyResources(this.m_baseEncryption, "m_baseEncryption");
            this.m_baseEncryption.EncryptionAlgorithm = EncryptionAlgorithm.TripleRC2;
            this.m_baseEncryption.EncryptionKeySize = 128;
            this.m_baseEncryption.Name = "m_baseEncryption";
            this.m_baseEncryption.Password = "";
            this.m_baseEncryption.ReturnNullPasswordWhenEcryptionIsOff = false;
            this.m_baseEncryption.ShowEncryptionAlgorithm = true;
            this.m_baseEncryption.ShowFileNameEncryption = false;
            this.m_baseEncryption.UseEncryption = false;
            this.m_baseEncryption.UseFileNameEncryption = false;
            this.m_baseEncryption.Changed += new System.EventHandler(this.m_baseEncryption_Changed);
            // 
            // m_chkUseForAccounts
            // 
            resources.ApplyResources(this.m_chkUseForAccounts, "m_chkUseForAccounts");
            this.m_chkUseForAccounts.Checked = true;
            this.m_chkUseForAccounts.CheckState = CheckState.Indeterminate;
            this.m_chkUseForAccounts.Name = "m_chkUseForAccounts";
            this.m_chkUseForAccounts.UseVisualStyleBackColor = true;
            this.m_chkUseForAccounts.CheckedChanged += new System.EventHandler(this.m_chkUseForAccounts_CheckedChanged);
            // 
            // m_noteControl
            // 
            this.m_noteControl.BackColor = Color.Transparent;
            this.m_noteControl.BoldLabelText = "Warning: ";
            resources.ApplyResources(this.m_noteControl, "m_noteControl");
            this.m_noteControl.Name = "m_noteControl";
            this.m_noteControl.TabStop = false;
            // 
            // EncryptionOptions
            // 
            this.Name = "EncryptionOptions";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
