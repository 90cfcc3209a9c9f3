/*
 * Wrappers over MessageBox.Show, each with a single OK button and an error, warning or information
 * icon. The overloads without an owner pass null as the owner window.
 */
using System.Windows.Forms;

using TorbeRo.Drive.UI.Properties;

public static class MessageBoxHelper
{
    public static void ShowError(IWin32Window owner, string message, string error)
    {
        // The last argument becomes the dialog caption, not part of the message.
        MessageBox.Show(owner, message, error, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void ShowError(string message, string error)
    {
        ShowError(null, message, error);
    }

    public static void ShowWarning(IWin32Window owner, string message, string warning)
    {
        MessageBox.Show(owner, message, warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    public static void ShowWarning(string message, string warning)
    {
        ShowWarning(null, message, warning);
    }

    public static void ShowInformation(IWin32Window owner, string message, string information)
    {
        MessageBox.Show(owner, message, information, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static void ShowInformation(string message, string information)
    {
        ShowInformation(null, message, information);
    }
}
