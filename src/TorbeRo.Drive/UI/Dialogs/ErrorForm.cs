/*
 * Builds a fixed-size message window with two uses: progress of a background job, where
 * StartProgress shows a marquee bar and a timer animates dots after the message, and an error,
 * where ShowError stops both, shows the exception text and lets the user close the window.
 * AllowClose ties the Close button, the title bar's control box and OnFormClosing together, so a
 * window showing progress can be kept open until the job calls ShowError or sets a result. The
 * static Show and Display open a new window modally and dispose it once it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// A message window with an image, optional progress bar, error details and an action button;
    /// shows errors (Show, Display) and the progress of a background job (UpdateChecker).
    /// </summary>
    [System.Reflection.Obfuscation]
    public class ErrorForm : Form
    {
        private readonly PictureBox pictureBox;
        private readonly Label lblMessage;
        private readonly ProgressBar progressBar;
        private readonly TextBox txtDetails;
        private readonly Button btnAction;
        private readonly Button btnClose;
        private readonly Timer animationTimer;
        /// <summary>
        /// The message without dots; the timer rebuilds the label from this field on each tick, so
        /// SetMessage has to store the text here and not only in the label.
        /// </summary>
        private string m_message = string.Empty;
        /// <summary>
        /// How many dots the animation shows now, cycling from 0 to 3.
        /// </summary>
        private int m_dots;

        public ErrorForm()
        {
            ClientSize = new Size(384, 215);
            pictureBox = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom };
            lblMessage = new Label { Location = new Point(56, 12), Size = new Size(316, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            progressBar = new ProgressBar { Location = new Point(56, 56), Size = new Size(316, 16), Style = ProgressBarStyle.Marquee, Visible = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            txtDetails = new TextBox { Location = new Point(12, 80), Size = new Size(360, 90), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // The action button's Cancel result is one that OnFormClosing lets through, so this
            // button can end the window even while AllowClose is false.
            btnAction = new Button { Location = new Point(216, 180), Size = new Size(75, 23), Visible = false, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnClose = new Button { Text = "Close", Location = new Point(297, 180), Size = new Size(75, 23), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            animationTimer = new Timer { Interval = 500 };
            // Adds one dot every 500 ms: with the message "Checking" the label reads "Checking",
            // "Checking.", "Checking..", "Checking...", then starts over.
            animationTimer.Tick += (s, e) => { m_dots = (m_dots + 1) % 4; lblMessage.Text = m_message + new string('.', m_dots); };
            Controls.AddRange(new Control[] { pictureBox, lblMessage, progressBar, txtDetails, btnAction, btnClose });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = global::AppContext.GetProductName();
            pictureBox.Image = Properties.Resources.error32;
            AllowClose = true;
            if (IconStore.GetAppIcon() != null)
            {
                Icon = IconStore.GetAppIcon();
            }
        }

        /// <summary>
        /// While false the Close button is hidden and the window can't be closed by the user.
        /// </summary>
        public bool AllowClose
        {
            get { return btnClose.Visible; }
            // Hiding the control box also removes the title bar's close button; OnFormClosing
            // catches the other ways a user can close the window.
            set { btnClose.Visible = value; ControlBox = value; }
        }

        public static void Show(IWin32Window owner, string message, Exception exception)
        {
            using (var form = new ErrorForm())
            {
                form.ShowError(message, exception);
                form.ShowDialog(owner);
            }
        }

        public static void Display(Exception exception)
        {
            using (var form = new ErrorForm())
            {
                // With no owner the window is centred on the screen instead of on a parent.
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowError(exception.Message, exception);
                form.ShowDialog();
            }
        }

        public void SetImage(Image image)
        {
            pictureBox.Image = image;
        }

        public void SetMessage(string message)
        {
            m_message = message ?? string.Empty;
            lblMessage.Text = m_message;
        }

        public void ShowActionButton(bool show)
        {
            btnAction.Visible = show;
        }

        public void SetActionButtonText(string text)
        {
            btnAction.Text = text;
        }

        public void SetCloseButtonText(string text)
        {
            btnClose.Text = text;
        }

        public void ShowDetails(bool show)
        {
            txtDetails.Visible = show;
            // The height is 215 px with details and 120 without, so the buttons end up at 180 or
            // 85.
            ClientSize = new Size(ClientSize.Width, show ? 215 : 120);
            // Hidden buttons are not moved by their anchors, so both are placed here.
            btnAction.Top = btnClose.Top = ClientSize.Height - 35;
        }

        /// <summary>
        /// Shows a running progress bar and animates the message.
        /// </summary>
        public void StartProgress()
        {
            progressBar.Visible = true;
            // The stored message stays as it is and only gains dots; SetTextAnimation(false) puts
            // the plain message back.
            SetTextAnimation(true);
        }

        public void SetTextAnimation(bool animate)
        {
            animationTimer.Enabled = animate;
            if (!animate)
            {
                lblMessage.Text = m_message;
            }
        }

        /// <summary>
        /// Switches to showing an error: the message, and the exception's text as details.
        /// </summary>
        public void ShowError(string message, Exception exception)
        {
            progressBar.Visible = false;
            // Stops the timer first so that it appends no dots to the error message.
            SetTextAnimation(false);
            SetMessage(message);
            txtDetails.Text = exception == null ? string.Empty : exception.ToString();
            ShowDetails(exception != null);
            // An error window can always be closed, even after progress turned closing off.
            AllowClose = true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user closes are blocked while AllowClose is false, and a Cancel, Yes or No
            // result still lets the window close; other close reasons, such as Windows shutting
            // down, are never blocked.
            if (!AllowClose && e.CloseReason == CloseReason.UserClosing && DialogResult != DialogResult.Cancel && DialogResult != DialogResult.Yes && DialogResult != DialogResult.No)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in Controls, so the form does not dispose of it by itself.
                animationTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
