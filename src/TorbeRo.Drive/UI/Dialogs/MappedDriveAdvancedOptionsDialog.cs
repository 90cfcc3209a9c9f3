/*
 * Edits three flags of a MappedDriveSettings object. Before showing the dialog, the caller passes
 * the object with SetSettings and says with SetEncryptionEnabled whether encryption is available.
 * Load copies the flags into the check boxes, and the OK handler writes them back into that same
 * object, which GetSettings returns. If no object was supplied, a default one is created.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Drive.Options;
using TorbeRo.Shared.Controls;
using Localization;

namespace TorbeRo.Drive.UI.Dialogs
{
  public class MappedDriveAdvancedOptionsDialog : TorbeRo.Shared.Dialogs.BaseDialog
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckBox chkUseLastModifiedFromMetadata;
    private System.Windows.Forms.CheckBox chkUseCompression;
    private NoteControl noteControlHeader;
    private System.Windows.Forms.CheckBox chkUseEncryption;
    private NoteControl noteControl1;
    private MappedDriveSettings m_settings;
    private bool m_encryptionRelatedSettingsEnabled;

    public MappedDriveAdvancedOptionsDialog()
    {
      InitializeComponent();
      // Runs after InitializeComponent, so this 353 by 275 client size replaces the designer's 390
      // by 318.
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      ClientSize = new System.Drawing.Size(353, 275);
    }

    public MappedDriveSettings GetSettings()
    {
      return m_settings;
    }

    public void SetSettings(MappedDriveSettings settings)
    {
      m_settings = settings;
    }

    public bool IsEncryptionEnabled()
    {
      return m_encryptionRelatedSettingsEnabled;
    }

    public void SetEncryptionEnabled(bool enabled)
    {
      m_encryptionRelatedSettingsEnabled = enabled;
    }

    void AdvancedOptionsDialogLoad(object sender, EventArgs e)
    {
      if (GetSettings() == null)
        SetSettings(new MappedDriveSettings());

      chkUseLastModifiedFromMetadata.Checked = GetSettings().UseLastModifiedFromMetadata;
      chkUseCompression.Checked = GetSettings().UseCompression;
      chkUseEncryption.Enabled = IsEncryptionEnabled();
      // When encryption is unavailable, the box is disabled and unchecked whatever the stored
      // value, so OK then writes UseEncryption as false, and noteControl1 is shown instead.
      chkUseEncryption.Checked = chkUseEncryption.Enabled && GetSettings().UseEncryption;

      noteControl1.Visible = !chkUseEncryption.Enabled;
    }

    void OkBtnClick(object sender, EventArgs e)
    {
      if (GetSettings() == null)
        SetSettings(new MappedDriveSettings());

      GetSettings().UseLastModifiedFromMetadata = chkUseLastModifiedFromMetadata.Checked;
      GetSettings().UseCompression = chkUseCompression.Checked;
      // Written into the object in place, not into a copy, so the caller's reference sees the
      // changes after OK.
      GetSettings().UseEncryption = chkUseEncryption.Checked;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.chkUseLastModifiedFromMetadata = new System.Windows.Forms.CheckBox();
      this.chkUseCompression = new System.Windows.Forms.CheckBox();
      this.noteControlHeader = new NoteControl();
      this.chkUseEncryption = new System.Windows.Forms.CheckBox();
      this.noteControl1 = new NoteControl();
      this.ButtonsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Click += new System.EventHandler(this.OkBtnClick);
      // 
      // chkUseLastModifiedFromMetadata
      // 
      this.chkUseLastModifiedFromMetadata.AutoSize = true;
      this.chkUseLastModifiedFromMetadata.Dock = System.Windows.Forms.DockStyle.Top;
      this.chkUseLastModifiedFromMetadata.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.chkUseLastModifiedFromMetadata.Location = new System.Drawing.Point(0, 82);
      this.chkUseLastModifiedFromMetadata.Name = StringTable.Entry215();
      this.chkUseLastModifiedFromMetadata.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
      this.chkUseLastModifiedFromMetadata.Size = new System.Drawing.Size(390, 32);
      this.chkUseLastModifiedFromMetadata.TabIndex = 31;
      this.chkUseLastModifiedFromMetadata.Text = StringTable.Entry216();
      this.chkUseLastModifiedFromMetadata.UseVisualStyleBackColor = true;
      // 
      // chkUseCompression
      // 
      this.chkUseCompression.AutoSize = true;
      this.chkUseCompression.Dock = System.Windows.Forms.DockStyle.Top;
      this.chkUseCompression.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.chkUseCompression.Location = new System.Drawing.Point(0, 50);
      this.chkUseCompression.Name = StringTable.Entry217();
      this.chkUseCompression.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
      this.chkUseCompression.Size = new System.Drawing.Size(390, 32);
      this.chkUseCompression.TabIndex = 33;
      this.chkUseCompression.Text = StringTable.Entry218();
      this.chkUseCompression.UseVisualStyleBackColor = true;
      // 
      // noteControlHeader
      // 
      this.noteControlHeader.BackColor = System.Drawing.Color.Transparent;
      this.noteControlHeader.BoldLabelText = StringTable.Entry219();
      this.noteControlHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.noteControlHeader.Font = new System.Drawing.Font(StringTable.Entry220(), 8.25F);
      this.noteControlHeader.Location = new System.Drawing.Point(0, 0);
      this.noteControlHeader.Name = StringTable.Entry221();
      this.noteControlHeader.NoteText = StringTable.Entry222();
      this.noteControlHeader.Padding = new System.Windows.Forms.Padding(10, 15, 10, 0);
      this.noteControlHeader.Size = new System.Drawing.Size(390, 50);
      this.noteControlHeader.TabIndex = 35;
      this.noteControlHeader.TabStop = false;
      // 
      // chkUseEncryption
      // 
      this.chkUseEncryption.AutoSize = true;
      this.chkUseEncryption.Dock = System.Windows.Forms.DockStyle.Top;
      this.chkUseEncryption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.chkUseEncryption.Location = new System.Drawing.Point(0, 114);
      this.chkUseEncryption.Name = StringTable.Entry223();
      this.chkUseEncryption.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
      this.chkUseEncryption.Size = new System.Drawing.Size(390, 32);
      this.chkUseEncryption.TabIndex = 36;
      this.chkUseEncryption.Text = StringTable.Entry224();
      this.chkUseEncryption.UseVisualStyleBackColor = true;
      // 
      // noteControl1
      // 
      this.noteControl1.BackColor = System.Drawing.Color.Transparent;
      this.noteControl1.BoldLabelText = StringTable.Entry219();
      this.noteControl1.Dock = System.Windows.Forms.DockStyle.Top;
      this.noteControl1.Font = new System.Drawing.Font(StringTable.Entry220(), 8.25F);
      this.noteControl1.Location = new System.Drawing.Point(0, 146);
      this.noteControl1.Margin = new System.Windows.Forms.Padding(17, 3, 3, 3);
      this.noteControl1.Name = StringTable.Entry225();
      this.noteControl1.NoteText = StringTable.Entry226();
      this.noteControl1.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
      this.noteControl1.Size = new System.Drawing.Size(390, 28);
      this.noteControl1.TabIndex = 37;
      this.noteControl1.TabStop = false;
      // 
      // MappedDriveAdvancedOptionsDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(390, 318);
      this.Controls.Add(this.noteControl1);
      this.Controls.Add(this.chkUseEncryption);
      this.Controls.Add(this.chkUseLastModifiedFromMetadata);
      this.Controls.Add(this.chkUseCompression);
      this.Controls.Add(this.noteControlHeader);
      this.Name = StringTable.Entry227();
      this.Text = StringTable.Entry228();
      this.Load += new System.EventHandler(this.AdvancedOptionsDialogLoad);
      this.Controls.SetChildIndex(this.ButtonsPanel, 0);
      this.Controls.SetChildIndex(this.noteControlHeader, 0);
      this.Controls.SetChildIndex(this.chkUseCompression, 0);
      this.Controls.SetChildIndex(this.chkUseLastModifiedFromMetadata, 0);
      this.Controls.SetChildIndex(this.chkUseEncryption, 0);
      this.Controls.SetChildIndex(this.noteControl1, 0);
      this.ButtonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
