/*
 * Shows a byte count as a whole number of megabytes or gigabytes and converts it back to bytes on
 * read. Setting Bytes picks GB only for exact multiples of a gigabyte. It mutes Changed while it
 * updates both controls, whereas user edits to either control raise Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Controls.Options
{
    /// <summary>
    /// A size typed as a number and a unit (MB or GB), read and written in bytes.
    /// </summary>
    public class InputFileSize : UserControl
    {
        private const long MB = 1024L * 1024L;
        private const long GB = 1024L * MB;
        private readonly NumericUpDown numSize;
        private readonly ComboBox cmbUnit;
        private bool m_loading;

        public event EventHandler Changed;

        public InputFileSize()
        {
            // The number ranges from 1 to 1,000,000 units. The largest value, 1,000,000 GB (about
            // 1.07e15 bytes), fits easily in a long.
            numSize = new NumericUpDown { Location = new Point(0, 0), Size = new Size(80, 20), Minimum = 1, Maximum = 1000000 };
            cmbUnit = new ComboBox { Location = new Point(85, 0), Size = new Size(55, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cmbUnit.Items.AddRange(new object[] { "MB", "GB" });
            cmbUnit.SelectedIndex = 1;
            numSize.ValueChanged += (s, e) => OnChanged();
            cmbUnit.SelectedIndexChanged += (s, e) => OnChanged();
            Controls.Add(numSize);
            Controls.Add(cmbUnit);
            Size = new Size(145, 22);
        }

        public long Bytes
        {
            // Index 1 is GB: 5 in GB gives 5 × 1,073,741,824 = 5,368,709,120 bytes.
            get { return (long)numSize.Value * (cmbUnit.SelectedIndex == 1 ? GB : MB); }
            set
            {
                m_loading = true;
                // 3,221,225,472 bytes (3 GB) shows as 3 GB, while 1,610,612,736 bytes (1.5 GB) is
                // not a whole GB and shows as 1536 MB. Remainders under a MB are dropped, and
                // values under 1 MB clamp up to 1 MB.
                bool inGb = value >= GB && value % GB == 0;
                cmbUnit.SelectedIndex = inGb ? 1 : 0;
                numSize.Value = Math.Max(numSize.Minimum, Math.Min(numSize.Maximum, value / (inGb ? GB : MB)));
                m_loading = false;
            }
        }

        private void OnChanged()
        {
            if (!m_loading && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
