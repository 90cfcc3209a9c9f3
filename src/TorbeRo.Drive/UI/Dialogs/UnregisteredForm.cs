using System;
using System.Windows.Forms;
using TorbeRo.Shared.Controls.Activation;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// The activation banner: register the product or request a trial. OK runs the open page's
    /// operation; the window closes with OK once the operation completes.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class UnregisteredForm : BaseBannerDialog
    {
        private readonly TabControl tabPages;
        private readonly RegisterFree registerFree;
        private readonly RequestTrial requestTrial;
        private readonly Label lblError;
        private Exception m_exception;

        public UnregisteredForm()
        {
            Text = global::AppContext.GetProductName();
            registerFree = new RegisterFree { Dock = DockStyle.Fill, AllowDoNotRegister = false };
            requestTrial = new RequestTrial { Dock = DockStyle.Fill, AvailableEditions = null };
            tabPages = new TabControl { Dock = DockStyle.Fill };
            AddPage("Register", registerFree);
            AddPage("Trial", requestTrial);
            lblError = new Label { Dock = DockStyle.Bottom, Height = 32, ForeColor = System.Drawing.Color.DarkRed, Visible = false };
            Controls.Add(tabPages);
            Controls.Add(lblError);
            tabPages.BringToFront();
            ClientSize = new System.Drawing.Size(460, 380);
            tabPages.SelectedIndexChanged += (s, e) => UpdateButton();
            // Mono closes a modal form as soon as a button sets its result, before the click
            // handler runs; only a completed operation closes this one with OK.
            btnOK.DialogResult = DialogResult.None;
            btnOK.Click += btnOK_Click;
            UpdateButton();
        }

        /// <summary>
        /// Why the licence could not be checked (a network failure), shown above the buttons.
        /// </summary>
        public Exception Exception
        {
            get { return m_exception; }
            set
            {
                m_exception = value;
                lblError.Text = value == null ? string.Empty : value.Message;
                lblError.Visible = value != null;
            }
        }

        private ActivationControlBase Current
        {
            get { return (ActivationControlBase)tabPages.SelectedTab.Controls[0]; }
        }

        private void AddPage(string title, ActivationControlBase page)
        {
            var tab = new TabPage(title) { UseVisualStyleBackColor = true };
            tab.Controls.Add(page);
            tabPages.TabPages.Add(tab);
            page.Changed += (s, e) => UpdateButton();
            page.OperationStarted += (s, e) => btnOK.Enabled = false;
            page.OperationStopped += (s, e) => UpdateButton();
            page.OperationCompleted += (s, e) => { DialogResult = DialogResult.OK; Close(); };
        }

        private void UpdateButton()
        {
            btnOK.Text = Current.GetButtonName();
            btnOK.Enabled = Current.IsValid;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The page's operation decides when the window closes.
            DialogResult = DialogResult.None;
            Current.DoOperation();
        }
    }
}
