/*
 * Shows an image at the left and a message beside it. Text is routed to the message label and
 * exposed in the designer, so the prompt's wording is set like any control's text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A warning box: an image beside a wrapped message.
    /// </summary>
    public class WarningPrompt : UserControl
    {
        private readonly PictureBox m_picture;
        private readonly Label m_message;

        public WarningPrompt()
        {
            m_picture = new PictureBox { Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage };
            m_message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            Controls.Add(m_message);
            // The picture is added last so docking lays it out first: it takes its 40 px on the
            // left and the message fills the rest.
            Controls.Add(m_picture);
            Size = new Size(300, 40);
        }

        public Image Image
        {
            get { return m_picture.Image; }
            set { m_picture.Image = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return m_message.Text; }
            set { m_message.Text = value; }
        }
    }
}
