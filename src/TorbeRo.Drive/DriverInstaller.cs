/*
 * Wraps CabInstaller to install, inspect, repair and upgrade the file system driver. It finds the
 * cab relative to the running assembly or a given installation folder. The driver is identified by
 * AppContext.DriverProductName unless a GUID is passed in. InstallOrUpgrade and RepairDriver also
 * call EmuElevateProcess and ask for a log; if that step throws, the exception is logged as a
 * warning and the step counts as needing no reboot. Each install or removal reports through an out
 * flag whether a reboot is required.
 */
using System;

using App.Strings;

using TorbeRo.CbfsInterface;
using Cbfs = TorbeRo.CbfsInterface.Cbfs;

public static partial class DriverInstaller
{
    private const string CabPath = "Drivers\\cbfs.cab";

    private static string GetAssemblyDirectory()
    {
        // The executing assembly's directory, so cab and log paths follow wherever this library is
        // deployed.
        return PathBuilder.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
    }

    [Obsolete("Use InstallEx() instead.")]
    public static void InstallLegacy(string driverGuid, out bool rebootRequired)
    {
        string directoryName = PathBuilder.Combine(GetAssemblyDirectory(), StringTable.Text370());
        CabInstaller.Install(directoryName, driverGuid, out rebootRequired);
    }

    [Obsolete("Use UninstallEx() instead.")]
    public static void UninstallLegacy(string driverGuid, out bool rebootRequired)
    {
        string directoryName = PathBuilder.Combine(GetAssemblyDirectory(), StringTable.Text370());
        CabInstaller.Uninstall(directoryName, driverGuid, out rebootRequired);
    }

    public static Cbfs.DriverStatus GetDriverStatus(out Version version)
    {
        return GetDriverStatus(AppContext.DriverProductName(), out version);
    }

    public static Cbfs.DriverStatus GetDriverStatus(string driverGuid, out Version version)
    {
        return CabInstaller.GetDriverInfo(driverGuid, out version);
    }

    [Obsolete("Use InstallEx() instead.")]
    public static void InstallLegacyFrom(string driverGuid, string cabPath, out bool hasLog)
    {
        CabInstaller.EmuElevateProcess(AppContext.DriverProductName());
        CabInstaller.GetInstallLog(driverGuid, cabPath, out hasLog, false);
    }

    [Obsolete("Use UninstallEx() instead.")]
    public static void RemoveLegacy(string driverGuid, out bool hasLog)
    {
        CabInstaller.EmuElevateProcess(AppContext.DriverProductName());
        CabInstaller.GetUninstallLog(driverGuid, out hasLog);
    }

    /// <summary>
    /// Makes the driver ready for this process: installs it from the installation folder's cab when it is
    /// missing. Installed when it is ready, NotInstalled when there is no cab to install from.
    /// </summary>
    public static Cbfs.DriverStatus EnableUserModeDriver(string installationFolder, out Version version)
    {
        Cbfs.DriverStatus status = GetDriverStatus(AppContext.DriverProductName(), out version);
        if (status == Cbfs.DriverStatus.dsNotInstalled)
        {
            string cabPath = PathBuilder.Combine(installationFolder, StringTable.Text370());
            // With no cab present, it returns without trying to install and keeps the version read
            // above.
            if (!System.IO.File.Exists(cabPath))
            {
                return Cbfs.DriverStatus.NotInstalled;
            }
            bool rebootRequired;
            CabInstaller.Install(cabPath, AppContext.DriverProductName(), out rebootRequired);
            // The status is read again after installing, so the result reflects the driver's state
            // after Install.
            status = GetDriverStatus(AppContext.DriverProductName(), out version);
        }
        // Only dsRunning maps to Installed. Any other status, including one read after a fresh
        // install, is passed through unchanged.
        return status == Cbfs.DriverStatus.dsRunning ? Cbfs.DriverStatus.Installed : status;
    }

    public static DateTime GetMaxTimestamp()
    {
        return DateTime.MaxValue;
    }

    public static void InstallOrUpgrade(out bool rebootRequired)
    {
        bool requiredReboot;
        CabInstaller.Install(PathBuilder.Combine(GetAssemblyDirectory(), StringTable.Text370()), AppContext.DriverProductName(), out requiredReboot);
        bool flag;
        try
        {
            CabInstaller.EmuElevateProcess(AppContext.DriverProductName());
            // The log path sits beside the assembly; the out flag from this call is folded into
            // rebootRequired below.
            CabInstaller.GetInstallLog(PathBuilder.Combine(GetAssemblyDirectory(), AppContext.ServiceLogFileName()), StringTable.Text004, out flag, true);
        }
        catch (Exception exception)
        {
            Log.Warn2(StringTable.Text371(), exception);
            flag = false;
        }

        // A reboot is needed when either the cab install or the log step asked for one.
        rebootRequired = requiredReboot || flag;
    }

    public static void RepairDriver(out bool rebootRequired)
    {
        Version version2;
        // Only a driver that is present is uninstalled; for dsNotInstalled nothing runs and no
        // reboot is reported.
        if (Cbfs.DriverStatus.dsNotInstalled != GetDriverStatus(AppContext.DriverProductName(), out version2))
        {
            bool flag;
            try
            {
                CabInstaller.EmuElevateProcess(AppContext.DriverProductName());
                CabInstaller.GetUninstallLog(StringTable.Text004, out flag);
            }
            catch (Exception exception)
            {
                Log.Warn2(StringTable.Text372(), exception);
                flag = false;
            }

            bool flag2;
            // Uninstall runs even when the log step threw, because that exception is caught above.
            CabInstaller.Uninstall(PathBuilder.Combine(GetAssemblyDirectory(), StringTable.Text370()), AppContext.DriverProductName(), out flag2);
            rebootRequired = flag2 || flag;
        }
        else
        {
            rebootRequired = false;
        }
    }
}
