using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Drive.Options;

internal static class MenuItemHelper
{
    public static void SetBold(ToolStripMenuItem item)
    {
        item.Font = new Font(item.Font, FontStyle.Bold);
    }

    /// <summary>
    /// True when a mapped drive keeps its files in the local cache database.
    /// </summary>
    public static bool HasCachedDrives()
    {
        return AppContext.MappedDriveSettings.MappedDriveCollection.Any(d => d.DatabaseCacheEnabled);
    }
}
