/*
 * Provides a dialog base with an image banner, and a registration dialog built on it that collects
 * account credentials, checks a licence with them and, on success, stores them in the shared
 * application settings. BaseBannerDialog adds a banner panel alongside the inherited buttons
 * panel, and UnregisteredFormMbs docks an options control beside both. The options control's
 * Changed event decides whether OK is enabled. OK's click handler runs the check, saves the
 * settings and closes with OK only after the check returns true and the settings update finishes.
 */
namespace TorbeRo.Drive.UI.Dialogs
{
    using TorbeRo.Shared.Dialogs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using TorbeRo.Drive.UI.Controls.Options.Accounts;
    using TorbeRo.Drive.UI.Properties;
    using TorbeRo.Drive.Remote;
    using TorbeRo.Drive.Options;
    using TorbeRo.Drive.Utils;

    [Obfuscation]
    public class BaseBannerDialog : BaseDialog
    {
        private IContainer components;
        /// <summary>
        /// Protected so derived dialogs can place it among their own controls, as
        /// UnregisteredFormMbs does with SetChildIndex.
        /// </summary>
        protected Panel bannerPanel;

        public BaseBannerDialog()
        {
            this.InitializeComponent();
            if (!AppHelpers.IsDesignMode)
            {
                // The banner image is skipped in the designer so the form still loads there
                // without product resources.
                this.bannerPanel.BackgroundImage = TorbeRo.Drive.Product.Resources.DialogTopBanner;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout values for the buttons and the banner come from this form's resource file rather
        /// than from code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(BaseBannerDialog));
            this.bannerPanel = new Panel();
            this.ButtonsPanel.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.btnCancel, "btnCancel");
            manager.ApplyResources(this.btnOK, "btnOK");
            manager.ApplyResources(this.bottomLine, "bottomLine");
            manager.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            manager.ApplyResources(this.bannerPanel, "bannerPanel");
            this.bannerPanel.Name = "bannerPanel";
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.bannerPanel);
            base.Name = "BaseBannerDialog";
            base.Controls.SetChildIndex(this.ButtonsPanel, 0);
            base.Controls.SetChildIndex(this.bannerPanel, 0);
            this.ButtonsPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }

    [Obfuscation]
    public class UnregisteredFormMbs : BaseBannerDialog
    {
        private System.ComponentModel.IContainer components;
        private MBSOptions mbsOptions1;

        public UnregisteredFormMbs()
        {
            this.InitializeComponent();
            // None keeps the form open when OK is pressed; only a successful registration sets OK
            // and closes it.
            this.DialogResult = DialogResult.None;
            this.btnOK.DialogResult = DialogResult.None;
            this.mbsOptions1.TestComplited += new EventHandler(this.mbsOptions_ConnectionComplited);
            // IsValid is read only after Init, so the starting OK state follows whatever Init sets
            // up.
            this.mbsOptions1.Init();
            // OK starts disabled until the options control reports valid input; its Changed event
            // keeps this in step.
            this.btnOK.Enabled = this.mbsOptions1.IsValid;
        }

        private void mbsOptions_ConnectionComplited(object sender, EventArgs e)
        {
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Reset first so a failed check leaves the dialog open for another try.
            this.DialogResult = DialogResult.None;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                AlarmDispatcher.A().a(new AlarmMessage("Check license...", AlarmMessageType.Info), false);
                // A fresh settings object holds the typed credentials and the current endpoint, so
                // the check runs without touching the shared settings.
                MbsSettings userSettings = new MbsSettings
                {
                    UserPassword = this.mbsOptions1.Password,
                    UserEmail = this.mbsOptions1.Email,
                    MBSRebranderEndpoint = global::AppContext.w().MbsSettings.RebrandedServicesEndpoint
                };
                // A false result returns quietly with no message, leaving any feedback to
                // CheckLicense, and settings stay untouched.
                if (!MbsHelper.CheckLicense(userSettings))
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            catch (Exception exception)
            {
                this.Cursor = Cursors.Default;
                AppLogger.Error2(string.Format("{0}; Endpoint: {1}", Resources.strCheckLicenseError, global::AppContext.w().MbsSettings.RebrandedServicesEndpoint), exception);
                MessageBox.Show(this, exception.Message, global::AppContext.D(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            AlarmDispatcher.A().a(new AlarmMessage("Update settings...", AlarmMessageType.Info), false);
            // The credentials are written into the shared settings only after the licence check
            // passes, so failed attempts never overwrite them.
            global::AppContext.w().MbsSettings.UserEmail = this.mbsOptions1.Email;
            global::AppContext.w().MbsSettings.UserPassword = this.mbsOptions1.Password;
            MbsHelper.UpdateSettings(global::AppContext.w(), global::AppContext.X(), true);
            global::AppContext.Y();
            this.Cursor = Cursors.Default;
            // Setting OK before Close makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void mbsOptions1_Changed(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.mbsOptions1.IsValid;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes are fixed in code here. ClientSize height 307 less the options control's top 78
        /// and height 181 leaves 48 pixels below y 259 for the buttons panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.mbsOptions1 = new MBSOptions();
            this.ButtonsPanel.SuspendLayout();
            base.SuspendLayout();
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.bottomLine.Size = new Size(1204, 2);
            this.ButtonsPanel.Location = new Point(0, 259);
            this.mbsOptions1.Dock = DockStyle.Fill;
            this.mbsOptions1.Location = new Point(0, 78);
            this.mbsOptions1.Name = "mbsOptions1";
            this.mbsOptions1.Padding = new Padding(11);
            this.mbsOptions1.Size = new Size(413, 181);
            this.mbsOptions1.TabIndex = 2;
            this.mbsOptions1.ShowAdvanced = false;
            this.mbsOptions1.AddValidityChanged(new EventHandler(this.mbsOptions_ConnectionComplited));
            this.mbsOptions1.Changed += new EventHandler(this.mbsOptions1_Changed);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.ClientSize = new Size(413, 307);
            base.Controls.Add(this.mbsOptions1);
            base.Name = "UnregisteredFormMbs";
            base.ShowInTaskbar = true;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Product Account";
            base.Controls.SetChildIndex(this.ButtonsPanel, 0);
            base.Controls.SetChildIndex(this.bannerPanel, 0);
            base.Controls.SetChildIndex(this.mbsOptions1, 0);
            this.ButtonsPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
