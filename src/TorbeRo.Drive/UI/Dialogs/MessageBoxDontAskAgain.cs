/*
 * Builds a fixed-size Yes/No dialog: the caller sets Message and ShowCheckBox, shows the dialog
 * modally and then reads DialogResult and DontAskAgain. The controls are protected, so a derived
 * dialog can change or move them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// A Yes/No message box with an optional "Don't ask again" check box.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class MessageBoxDontAskAgain : Form
    {
        protected Button btnYes;
        protected Button btnNo;
        protected Label lblMessage;
        protected CheckBox cbxDontAskAgain;

        public MessageBoxDontAskAgain()
        {
            ClientSize = new Size(384, 167);
            lblMessage = new Label { Location = new Point(12, 12), Size = new Size(360, 48), Name = "lblMessage" };
            // Anchored to the bottom like the buttons, so the box stays on their row if the
            // dialog's height changes.
            cbxDontAskAgain = new CheckBox { Text = "Don't ask again", Location = new Point(12, 136), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Name = "cbxDontAskAgain" };
            // The DialogResult of each button ends a modal dialog with Yes or No without any Click
            // handler.
            btnYes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes, Location = new Point(216, 132), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Name = "btnYes" };
            btnNo = new Button { Text = "&No", DialogResult = DialogResult.No, Location = new Point(297, 132), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Name = "btnNo" };
            Controls.AddRange(new Control[] { lblMessage, cbxDontAskAgain, btnYes, btnNo });
            // Enter answers Yes and Esc answers No.
            AcceptButton = btnYes;
            CancelButton = btnNo;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            if (IconStore.GetAppIcon() != null)
            {
                Icon = IconStore.GetAppIcon();
            }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// The box is visible unless a caller turns it off.
        /// </summary>
        public bool ShowCheckBox
        {
            get { return cbxDontAskAgain.Visible; }
            set { cbxDontAskAgain.Visible = value; }
        }

        /// <summary>
        /// Reads the box even while it is hidden, and the user can tick it only while it shows.
        /// </summary>
        public bool DontAskAgain
        {
            get { return cbxDontAskAgain.Checked; }
        }
    }
}
