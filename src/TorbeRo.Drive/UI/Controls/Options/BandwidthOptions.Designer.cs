namespace TorbeRo.Drive.UI.Controls.Options
{
    partial class BandwidthOptions
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BandwidthOptions));
            this.bandwidthUpload = new TorbeRo.Shared.Controls.BandwidthControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.bandwidthUpload);
            resources.ApplyResources(this.panel, "panel");
            // 
            // bandwidthUpload
            // 
            resources.ApplyResources(this.bandwidthUpload, "bandwidthUpload");
            this.bandwidthUpload.DefaultMaxSpeed = 1000L;
            this.bandwidthUpload.MaxSpeed = 1000L;
            this.bandwidthUpload.Name = "bandwidthUpload";
            this.bandwidthUpload.Unlimited = true;
            this.bandwidthUpload.Changed += new System.EventHandler(this.bandwidthUpload_Changed);
            // 
            // BandwidthOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BandwidthOptions";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private TorbeRo.Shared.Controls.BandwidthControl bandwidthUpload;
    }
}
