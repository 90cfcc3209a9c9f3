// Stands in for the maker's Windows helpers (TorbeRo.ClientHelper).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorbeRo.ClientHelper
{
    public static class AdminAccessHelper
    {
        private const int BCM_SETSHIELD = 0x160C;

        public static bool IsVistaOrLater()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>Shows or hides the elevation shield of a system-styled button (Windows only).</summary>
        public static void SetElevationRequiredState(Button button, bool required)
        {
            if (!IsVistaOrLater())
            {
                return;
            }
            SendMessage(new HandleRef(button, button.Handle), BCM_SETSHIELD, IntPtr.Zero, required ? new IntPtr(1) : IntPtr.Zero);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }

    public static class ProcessorInfo
    {
        public static ProcessorArchitecture GetNativeProcessorArchitecture()
        {
            return Environment.Is64BitOperatingSystem ? ProcessorArchitecture.Amd64 : ProcessorArchitecture.X86;
        }
    }
}
