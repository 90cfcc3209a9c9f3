/*
 * Draws a bold lead-in and the note text in the inner label's Paint handler, leaving the label's
 * own Text unset. Each property setter invalidates the label, so a change repaints.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A note: a bold lead-in followed by the note text, wrapped to the control's width.
    /// </summary>
    public class NoteControl : UserControl
    {
        private readonly Label m_label;
        private string m_boldLabelText = "Note: ";
        private string m_noteText = string.Empty;

        public NoteControl()
        {
            m_label = new Label { Dock = DockStyle.Fill };
            m_label.Paint += label_Paint;
            Controls.Add(m_label);
            Size = new Size(300, 30);
        }

        [Localizable(true)]
        public string BoldLabelText
        {
            get { return m_boldLabelText; }
            set { m_boldLabelText = value ?? string.Empty; m_label.Invalidate(); }
        }

        [Localizable(true)]
        public string NoteText
        {
            get { return m_noteText; }
            set { m_noteText = value ?? string.Empty; m_label.Invalidate(); }
        }

        private void label_Paint(object sender, PaintEventArgs e)
        {
            // A bold copy of the control's font is made and disposed on every paint.
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                // The lead-in's measured width sets where the note starts. With a lead-in 40 px
                // wide on a 300 px label, the note wraps inside the 260 px to its right, so every
                // wrapped line starts at x = 40 rather than at the left edge.
                var boldSize = TextRenderer.MeasureText(e.Graphics, m_boldLabelText, bold);
                TextRenderer.DrawText(e.Graphics, m_boldLabelText, bold, new Point(0, 0), ForeColor);
                var rect = new Rectangle(0, 0, m_label.Width, m_label.Height);
                TextRenderer.DrawText(e.Graphics, m_noteText, Font,
                    new Rectangle(boldSize.Width, 0, rect.Width - boldSize.Width, rect.Height), ForeColor, TextFormatFlags.WordBreak);
            }
        }
    }
}
