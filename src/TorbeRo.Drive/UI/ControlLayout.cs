using System.Windows.Forms;

namespace TorbeRo.Drive.UI
{
    /// <summary>
    /// Layout helpers for list controls.
    /// </summary>
    public static class ControlLayout
    {
        /// <summary>
        /// True when the list's items are taller than its client area, so it shows a vertical scroll bar.
        /// </summary>
        public static bool NeedVerticalScrollBar(ListView listView)
        {
            if (listView.Items.Count == 0)
            {
                return false;
            }
            var itemHeight = listView.GetItemRect(0).Height;
            var header = listView.View == View.Details && listView.HeaderStyle != ColumnHeaderStyle.None ? itemHeight + 4 : 0;
            return header + itemHeight * listView.Items.Count > listView.ClientSize.Height;
        }
    }
}
