using System.Windows.Forms;

/// <summary>
/// Confirms a stop or start of the service while drives keep files in their local cache.
/// </summary>
internal static class CheckCachedDrives
{
    private const string ShutdownQuestion = "Cached drives may hold changes not yet uploaded. They are uploaded when the service starts again. Stop the service now?";
    private const string RestartQuestion = "Cached drives are mounted again with their cache. Start the service now?";

    /// <summary>
    /// Stops the service if the user agrees.
    /// </summary>
    public static bool CheckBeforeShutdown(IWin32Window owner)
    {
        if (!Confirm(owner, ShutdownQuestion))
        {
            return false;
        }
        ServiceMonitor.GetInstance().StopService();
        return true;
    }

    /// <summary>
    /// Starts the service if the user agrees.
    /// </summary>
    public static bool CheckBeforeRestart(IWin32Window owner)
    {
        if (!Confirm(owner, RestartQuestion))
        {
            return false;
        }
        ServiceMonitor.GetInstance().StartService();
        return true;
    }

    private static bool Confirm(IWin32Window owner, string question)
    {
        return MessageBox.Show(owner, question, AppContext.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
    }
}
