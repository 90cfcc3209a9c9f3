using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Dialogs
{
    public partial class NewVersionDialog
    {
        /// <summary>
        /// Places the "what's new" caption and text between the message and the buttons.
        /// </summary>
        private void MyInitializeComponent()
        {
            Text = global::AppContext.ProductName;
            ClientSize = new Size(384, 260);
            whatsNew.Text = "What's new:";
            whatsNew.Font = new Font(Font, FontStyle.Bold);
            whatsNew.Location = new Point(12, 66);
            whatsNew.AutoSize = true;
            whatsNewMessage.Location = new Point(12, 84);
            whatsNewMessage.Size = new Size(360, 136);
            whatsNewMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
    }
}
