/*
 * Runs the driver install and uninstall steps of DriverInstaller for the UI, logging whether a
 * reboot is needed and, unless silent, telling the user in a message box owned by the given
 * window. Every failure is logged and rethrown to the caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Localization;

public static partial class DriverInstaller
{
	/// <summary>
	/// Install CBFS virtual disk driver
	/// </summary>
	public static void InstallDriver(IWin32Window ownerWindow, bool silent)
	{
		try
		{
			bool rebootRequired;
			// A reboot is reported if either the cab install or its follow-up step asks for one;
			// that step's failure is only logged inside and never reaches these catches.
			InstallOrUpgrade(out rebootRequired);
			if (rebootRequired)
			{
				AppLogger.Warn3(StringTable.Entry303());
				if (silent == false)
					MessageBoxHelper.ShowInformation(ownerWindow, TorbeRo.Drive.UI.Properties.Resources.strYouHaveToRestartComputer, TorbeRo.Drive.UI.Properties.Resources.strInstallVirtualDiskDriver);
			}
			else
			{
				AppLogger.Info3(StringTable.Entry304());
			}
		}
		catch (Win32Exception win)
		{
			// Win32 errors are only logged as a warning and rethrown without showing an error box,
			// even when not silent.
			AppLogger.WarnFormat5(StringTable.Entry305(), win.NativeErrorCode);
			throw;
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry306(), ex);

			if (silent == false)
				MessageBoxHelper.ShowError(ownerWindow, ex.Message, TorbeRo.Drive.UI.Properties.Resources.strInstallVirtualDiskDriver);
			throw;
		}
	}
	/// <summary>
	/// UnInstall CBFS virtual disk driver
	/// </summary>
	public static void UninstallDriver(IWin32Window ownerWindow, bool silent)
	{
		try
		{
			bool rebootRequired;
			// RepairDriver does nothing when the driver is not installed and then reports no
			// reboot, so the else branch runs.
			RepairDriver(out rebootRequired);
			if (rebootRequired)
			{
				AppLogger.Warn3(StringTable.Entry307());
				if (silent == false)
					MessageBoxHelper.ShowInformation(ownerWindow, TorbeRo.Drive.UI.Properties.Resources.strYouHaveToRestartComputerToUninstallDriver, TorbeRo.Drive.UI.Properties.Resources.strUninstallDiskDriver);
			}
			else
			{
				AppLogger.Info3(StringTable.Entry308());
			}
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry309(), ex);

			if (silent == false)
				MessageBoxHelper.ShowError(ownerWindow, ex.Message, TorbeRo.Drive.UI.Properties.Resources.strUninstallDiskDriver);
			throw;
		}
	}
}
