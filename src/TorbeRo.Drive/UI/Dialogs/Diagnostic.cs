using System;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Controls.Options;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// The diagnostic window: logging level and log folder (the Diagnostic options page); OK
    /// applies them.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class Diagnostic : BaseDialog
    {
        private readonly DiagnosticOptions diagnosticOptions;

        public Diagnostic()
        {
            Text = global::AppContext.GetProductName() + " Diagnostic";
            diagnosticOptions = new DiagnosticOptions { Dock = DockStyle.Fill };
            Controls.Add(diagnosticOptions);
            diagnosticOptions.BringToFront();
            ClientSize = new System.Drawing.Size(420, 300);
            btnOK.Click += btnOK_Click;
            // Shown modeless (the tray), the window closes once OK or Cancel ended it.
            EventHandler closeWhenEnded = (s, e) => { if (!Modal && DialogResult != DialogResult.None) Close(); };
            btnOK.Click += closeWhenEnded;
            btnCancel.Click += closeWhenEnded;
            Load += (s, e) => diagnosticOptions.Init();
        }

        /// <summary>
        /// Whether the page shows its link to the diagnostic window (off when opened from it).
        /// </summary>
        public bool ShowLinkToLog
        {
            set { diagnosticOptions.SetLinkVisible(value); }
        }

        /// <summary>
        /// Opens the diagnostic window on its own.
        /// </summary>
        public static void ShowDiagnostic()
        {
            using (var form = new Diagnostic { ShowLinkToLog = false, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = true })
            {
                form.ShowDialog();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!diagnosticOptions.IsValid)
            {
                DialogResult = DialogResult.None;
                MessageBoxHelper.ShowWarning(this, diagnosticOptions.ErrorMessage, Text);
                diagnosticOptions.SetFocusToInvalidControl();
                return;
            }
            if (diagnosticOptions.IsChanged)
            {
                diagnosticOptions.Apply();
            }
        }
    }
}
