namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public partial class OpenStackModeOptions
    {
        private System.ComponentModel.IContainer components = null;

        #region Init components

        private void InitializeComponent()
        {
            this.panelDisplayName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblApiKey
            // 
            this.lblApiKey.Size = new System.Drawing.Size(56, 13);
            this.lblApiKey.Text = global::Localization.StringTable.Entry45();
            // 
            // OpenStackModeOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = global::Localization.StringTable.Entry46();
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false); 
        }
        #endregion
    }
}
