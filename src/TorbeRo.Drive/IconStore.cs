/*
 * Holds application-wide static state: a logger created on first use, the main form, the title,
 * the icon and a ready flag. It also holds an optional callback that ActivateWindow forwards an
 * owner window to. Every member is static, so all callers in the process share one copy.
 */
using System.Windows.Forms;
using System.Drawing;

using TorbeRo.Base;


public class IconStore
{
    public delegate void ActivateWindowHandler(IWin32Window owner);

    static TordaFenLogger log;
    public static ActivateWindowHandler OnActivateWindow = null;
    static Form main = null;
    static string app_title = null;
    static Icon app_icon;
    static bool is_ready;

    #region Gets and Sets
    public static TordaFenLogger GetLogger()
    {
        // The logger is created on the first call if none was set, so after SetLogger(null) the
        // next call creates a fresh one.
        if (log == null)
        {
            log = TordaFenLogger.GetLogger(Localization.StringTable.Entry161());
        }
        return IconStore.log;
    }

    public static void SetLogger(TordaFenLogger value)
    {
        IconStore.log = value;
    }

    public static Form GetMainForm()
    {
        return main;
    }

    public static void SetMainForm(Form value)
    {
        main = value;
    }

    public static string GetAppTitle()
    {
        return app_title;
    }

    public static void SetAppTitle(string value)
    {
        app_title = value;
    }

    public static Icon GetAppIcon()
    {
        return app_icon;
    }

    public static void SetAppIcon(Icon value)
    {
        app_icon = value;
    }

    public static bool GetIsReady()
    {
        return is_ready;
    }

    public static void SetIsReady(bool value)
    {
        is_ready = value;
    }
    #endregion

    public static void ActivateWindow(IWin32Window owner)
    {
        // With no handler assigned, the call does nothing.
        if (OnActivateWindow != null)
        {
            OnActivateWindow.Invoke(owner);
        }
    }

    /// <summary>
    /// The static constructor runs before any static member is first used, so GetIsReady returns
    /// true until SetIsReady(false) is called.
    /// </summary>
    static IconStore()
    {
        SetIsReady(true);
    }

}
