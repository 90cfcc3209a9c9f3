/*
 * A variant of the OpenStack account options control: after the base constructor builds the full
 * layout, its own InitializeComponent resizes and relabels the API key label and renames the
 * control, and Dispose releases its own container before the base's.
 */
using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    public partial class OpenStackModeOptions : TorbeRo.Drive.UI.Controls.Options.Accounts.OpenStackOptions
    {
        public OpenStackModeOptions()
            : base()
        {
            this.InitializeComponent();
        }

        #region overriden methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
