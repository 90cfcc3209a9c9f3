/*
 * Lets the user choose unlimited bandwidth or a limit in KB/s, and raises Changed only for user
 * edits. The Unlimited and MaxSpeed setters set m_loading around their writes, so the handlers
 * wired in the constructor stay quiet while values are loaded from code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// Unlimited, or limited to a speed in KB/s.
    /// </summary>
    public class BandwidthControl : UserControl
    {
        private readonly RadioButton rbUnlimited;
        private readonly RadioButton rbLimited;
        private readonly NumericUpDown numSpeed;
        private bool m_loading;

        public event EventHandler Changed;

        public BandwidthControl()
        {
            rbUnlimited = new RadioButton { Text = "Unlimited", Location = new Point(3, 3), AutoSize = true, Checked = true };
            rbLimited = new RadioButton { Text = "Limit to (KB/s):", Location = new Point(3, 29), AutoSize = true };
            numSpeed = new NumericUpDown { Location = new Point(130, 28), Size = new Size(90, 20), Minimum = 1, Maximum = 1000000, Value = 1000, Enabled = false };
            // Only the limited button is handled; it fires on both transitions, so each toggle
            // enables or disables the number box and raises one Changed.
            rbLimited.CheckedChanged += (s, e) => { numSpeed.Enabled = rbLimited.Checked; OnChanged(); };
            numSpeed.ValueChanged += (s, e) => OnChanged();
            Controls.Add(rbUnlimited);
            Controls.Add(rbLimited);
            Controls.Add(numSpeed);
            Size = new Size(260, 56);
        }

        public long DefaultMaxSpeed { get; set; }

        public bool Unlimited
        {
            get { return rbUnlimited.Checked; }
            set
            {
                m_loading = true;
                rbUnlimited.Checked = value;
                rbLimited.Checked = !value;
                m_loading = false;
            }
        }

        /// <summary>
        /// KB/s; a value outside the box's range is clamped.
        /// </summary>
        public long MaxSpeed
        {
            get { return (long)numSpeed.Value; }
            set
            {
                m_loading = true;
                // A non-positive value falls back to DefaultMaxSpeed, then to 1, before clamping
                // to 1..1000000. For example, 0 with a default of 512 gives 512, and 5000000 gives
                // 1000000.
                numSpeed.Value = Math.Max(numSpeed.Minimum, Math.Min(numSpeed.Maximum, value > 0 ? value : DefaultMaxSpeed > 0 ? DefaultMaxSpeed : 1));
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
