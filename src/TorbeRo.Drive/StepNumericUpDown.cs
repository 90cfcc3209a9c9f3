/*
 * A NumericUpDown whose step follows the value. Each up step first sets the increment to the
 * current value, so the value doubles. Each down step first sets it to half the value, so the
 * value halves.
 */
using System.ComponentModel;
using System.Windows.Forms;

public class StepNumericUpDown : System.Windows.Forms.NumericUpDown
	{
        private System.ComponentModel.IContainer components;

        public StepNumericUpDown()
        {
            this.InitializeComponent();
        }

        public override void UpButton()
        {
            // At zero or below the previous increment is kept, so the value can still rise.
            if (Value > 0)
            {
                // Example: value 8 gives increment 8, so Up moves the value to 16.
                Increment = Value;
            }
            base.UpButton();
        }

        public override void DownButton()
        {
            // Example: value 8 gives increment 4, so Down moves the value to 4. Below 2 the
            // previous increment is kept.
            if (Value >= 2)
            {
                Increment = Value / 2;
            }
            base.DownButton();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
