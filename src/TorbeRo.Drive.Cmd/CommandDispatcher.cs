/*
 * Turns command-line arguments into one action and a process exit code. On first use, the lazily
 * built CommandParser registers every switch, taking several option objects from the license,
 * network, account and drive command classes. RunCommand parses the whole argument array once and
 * then tests the options in a fixed order; the first one present wins, and its handler gets the
 * arguments after the first one. Success returns 0 and a caught exception returns
 * ExitCodes.Failure, while most handlers also log the error and print its message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Parses the top-level switch and runs the first matching command, checked in the order of the
/// branches below; the return value is the process exit code.
/// </summary>
public class CommandDispatcher
{
	/// <summary>
	/// Cached parser, null until the GetCommandTree getter first runs; after that every read
	/// returns this same instance.
	/// </summary>
	private static CommandParser commandTree;
	/// <summary>
	/// Each option field holds the object registered with commandTree, so after Parse the same
	/// object answers IsExists for its switch.
	/// </summary>
	private static CommandOption installOption;
	private static CommandOption uninstallOption;
	private static CommandOption statusOption;
	private static CommandOption startOption;
	private static CommandOption stopOption;
	private static CommandOption restartOption;
	private static CommandOption releaseLicenseOption;
	private static CommandOption licenseOption;
	private static CommandOption licenseInfoOption;
	private static CommandOption gatewayOption;
	private static CommandOption addAccountOption;
	private static CommandOption editAccountOption;
	private static CommandOption deleteAccountOption;
	private static CommandOption addDriveOption;
	private static CommandOption editDriveOption;
	private static CommandOption removeDriveOption;
	private static CommandOption mountOption;
	private static CommandOption unmountOption;
	private static CommandOption proxyOption;
	private static CommandOption clearCacheOption;
	private static CommandOption helpOption;
	/// <summary>
	/// Its single value is parsed as a long and wrapped in WindowHandle to own the install,
	/// uninstall or status dialogs.
	/// </summary>
	private static CommandOption windowHandleOption;
	/// <summary>
	/// Checked by several branches: it blocks the window owner and is passed on to the installer
	/// and to ReleaseLicense.
	/// </summary>
	private static CommandOption silentOption;

	/// <summary>
	/// Built once per process; the option fields below are null until this property is read, so
	/// RunCommand must read it before testing them.
	/// </summary>
	public static CommandParser GetCommandTree
	{
		get
		{
			// Only the first read builds the tree; later reads skip straight to the return, so
			// options are never registered twice.
			if (commandTree == null)
			{
				commandTree = new CommandParser();
				// The help header is the syntax message filled with the product name and the
				// options summary text.
				commandTree.AddHeader(string.Format(Messages.Cmd_main_syntax, AppContext.ProductName, Messages.Cmd_main_syntax_options));
				installOption = new CommandOption(Messages.Cmd_option_install, Messages.Cmd_option_install_desc);
				installOption.PossibleValues.Add(Messages.Cmd_option_install_alias);
				commandTree.AddParam(installOption);
				uninstallOption = new CommandOption(Messages.Cmd_option_uninstall, Messages.Cmd_option_uninstall_desc);
				uninstallOption.PossibleValues.Add(Messages.Cmd_option_uninstall_alias);
				commandTree.AddParam(uninstallOption);
				statusOption = new CommandOption(Messages.Cmd_option_status, Messages.Cmd_option_status_desc);
				statusOption.PossibleValues.Add(Messages.Cmd_option_status_alias);
				commandTree.AddParam(statusOption);
				// Unlike the other switches, this one is built with an extra true argument, whose
				// effect is defined by CommandOption.
				silentOption = new CommandOption(Messages.Cmd_option_silent, Messages.Cmd_option_silent_desc, true);
				silentOption.PossibleValues.Add(Messages.Cmd_option_silent_alias);
				commandTree.AddParam(silentOption);
				startOption = new CommandOption(Messages.Cmd_option_start, Messages.Cmd_option_start_desc);
				commandTree.AddParam(startOption);
				stopOption = new CommandOption(Messages.Cmd_option_stop, Messages.Cmd_option_stop_desc);
				commandTree.AddParam(stopOption);
				restartOption = new CommandOption(Messages.Cmd_option_restart, Messages.Cmd_option_restart_desc);
				commandTree.AddParam(restartOption);
				windowHandleOption = new CommandOption(Messages.Cmd_option_window_handle, Messages.Cmd_option_window_handle_desc);
				commandTree.AddParam(windowHandleOption);
				// These option objects come from the command classes; the dispatcher keeps
				// references only so RunCommand can test them after parsing.
				releaseLicenseOption = LicenseCommands.CreateTrialOption();
				commandTree.AddParam(releaseLicenseOption);
				licenseOption = LicenseCommands.GetSharedOption();
				commandTree.AddParam(licenseOption);
				licenseInfoOption = LicenseCommands.MatchesSharedOption();
				commandTree.AddParam(licenseInfoOption);
				gatewayOption = NetworkCommands.GetSharedOption();
				commandTree.AddParam(gatewayOption);
				// In managed mode adding and editing go to AddAccountCommand and the delete switch
				// is not registered, though it is still created so its field is never null.
				addAccountOption = AppContext.IsManagedMode ? AddAccountCommand.GetSharedOption() : AccountCommands.GetSharedOption();
				commandTree.AddParam(addAccountOption);
				editAccountOption = AppContext.IsManagedMode ? AddAccountCommand.MatchesSharedOption() : AccountCommands.MatchesSharedOption();
				commandTree.AddParam(editAccountOption);
				// Created in both modes, so the delete branch in RunCommand can test it without a
				// null check.
				deleteAccountOption = AccountCommands.DeleteAccountOption();
				if (!AppContext.IsManagedMode)
				{
					commandTree.AddParam(deleteAccountOption);
				}
				addDriveOption = MappedDriveCommands.GetSharedOption();
				commandTree.AddParam(addDriveOption);
				editDriveOption = MappedDriveCommands.MatchesSharedOption();
				commandTree.AddParam(editDriveOption);
				removeDriveOption = MappedDriveCommands.CreateDriveOption();
				commandTree.AddParam(removeDriveOption);
				mountOption = MappedDriveCommands.CreateNetworkOption();
				commandTree.AddParam(mountOption);
				unmountOption = MappedDriveCommands.CreateAccountOption();
				commandTree.AddParam(unmountOption);
				clearCacheOption = MappedDriveCommands.CreateLabelOption();
				commandTree.AddParam(clearCacheOption);
				proxyOption = NetworkCommands.MatchesSharedOption();
				commandTree.AddParam(proxyOption);
				// Help accepts the main name plus four more values added to PossibleValues.
				helpOption = new CommandOption(Messages.Cmd_option_Help, Messages.Cmd_main_help_desc);
				helpOption.PossibleValues.Add(Messages.Cmd_option_Help_2);
				helpOption.PossibleValues.Add(Messages.Cmd_option_Help_3);
				helpOption.PossibleValues.Add(Messages.Cmd_option_Help_4);
				helpOption.PossibleValues.Add(Messages.Cmd_option_Help_5);
				commandTree.AddParam(helpOption);
			}
			return commandTree;
		}
	}

	/// <summary>
	/// The order of the branches decides ties. For example, if both the uninstall and install
	/// switches appear, only uninstall runs, and proxy is tested after unmount even though it is
	/// registered after clear cache.
	/// </summary>
	public static int RunCommand(string[] args)
	{
		// The first argument is the command switch itself; the handler receives only what follows
		// it.
		List<string> commandArgs = new List<string>(args);
		// Guards the empty-argument case, where RemoveAt(0) would throw; commandArgs then stays
		// empty.
		if (commandArgs.Count > 0)
		{
			commandArgs.RemoveAt(0);
		}
		// The full list is parsed here so the switch and silent or window-handle flags are seen;
		// the false argument changes how Parse runs, as defined in CommandParser.
		GetCommandTree.Parse(args, false);

		int result;
		// Reading GetCommandTree above filled these fields, so none of them is null here.
		if (uninstallOption.IsExists())
		{
			try
			{
				IWin32Window owner = null;
				long handle;
				// A parent window is used only when not silent and the handle parses as a 64-bit
				// integer; otherwise owner stays null.
				if (!silentOption.IsExists() && windowHandleOption.IsExists() && long.TryParse(windowHandleOption.SingleValue, out handle))
				{
					owner = new WindowHandle(handle);
				}
				// Any exception here gives ExitCodes.Failure with no log entry or console output,
				// and the same holds for the install and status branches.
				DriverInstaller.UninstallDriver(owner, silentOption.IsExists());
				result = 0;
			}
			catch (Exception)
			{
				result = ExitCodes.Failure;
			}
		}
		else if (installOption.IsExists())
		{
			try
			{
				IWin32Window owner = null;
				long handle;
				if (!silentOption.IsExists() && windowHandleOption.IsExists() && long.TryParse(windowHandleOption.SingleValue, out handle))
				{
					owner = new WindowHandle(handle);
				}
				// Handles the window owner and silent flag the same way as uninstall.
				DriverInstaller.InstallDriver(owner, silentOption.IsExists());
				result = 0;
			}
			catch (Exception)
			{
				result = ExitCodes.Failure;
			}
		}
		else if (statusOption.IsExists())
		{
			try
			{
				// With a window handle and no silent flag the status is shown in a message box owned
				// by that window instead of being printed.
				if (!silentOption.IsExists() && windowHandleOption.IsExists())
				{
					long handle;
					// If the handle text does not parse, nothing is shown, yet the branch still
					// returns 0.
					if (long.TryParse(windowHandleOption.SingleValue, out handle))
					{
						Version version;
						// Status and version are read only after the handle parses; the formatted
						// message joins the two lines with Environment.NewLine.
						TorbeRo.CbfsInterface.Cbfs.DriverStatus status = DriverInstaller.GetDriverStatus(out version);
						MessageBoxHelper.ShowInformation(new WindowHandle(handle), string.Format(Messages.Cmd_DriverStatus, status) + Environment.NewLine + string.Format(Messages.Cmd_DriverVersion, version), AppContext.ProductName);
					}
				}
				else
				{
					Version version;
					TorbeRo.CbfsInterface.Cbfs.DriverStatus status = DriverInstaller.GetDriverStatus(out version);
					// Console.WriteLine treats the message as a composite format string with the
					// status as its single argument.
					Console.WriteLine(Messages.Cmd_DriverStatus, status);
					Console.WriteLine(Messages.Cmd_DriverVersion, version);
				}
				result = 0;
			}
			catch (Exception)
			{
				result = ExitCodes.Failure;
			}
		}
		else if (startOption.IsExists())
		{
			try
			{
				// Start, stop and restart all go through the shared ServiceMonitor instance, and a
				// failure logs a branch-specific message.
				ServiceMonitor.GetInstance().StartService();
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_StartFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (stopOption.IsExists())
		{
			try
			{
				ServiceMonitor.GetInstance().StopService();
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_StopFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (restartOption.IsExists())
		{
			try
			{
				ServiceMonitor.GetInstance().RestartService();
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_RestartFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (releaseLicenseOption.IsExists())
		{
			try
			{
				// Takes no remaining arguments, only whether the silent switch was given.
				LicenseCommands.ReleaseLicense(silentOption.IsExists());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_ReleaseLicenseFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (licenseOption.IsExists())
		{
			try
			{
				// For example, with args of three items the handler gets the last two.
				LicenseCommands.Execute(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_LicenseFailed, ex);
				// Besides logging, this prints the exception message after the Cmd_LogTimestamp
				// text.
				Console.WriteLine(Messages.Cmd_LogTimestamp + ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (licenseInfoOption.IsExists())
		{
			try
			{
				// Called with an empty string, so what gets shown comes from
				// LicenseCommands.WriteMessage.
				LicenseCommands.WriteMessage(string.Empty);
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_LicenseInfoFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (gatewayOption.IsExists())
		{
			try
			{
				// A gateway failure is only logged and not printed, unlike the account and drive
				// branches.
				NetworkCommands.RunGateway(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_GatewayFailed, ex);
				result = ExitCodes.Failure;
			}
		}
		else if (addAccountOption.IsExists())
		{
			try
			{
				// The same IsManagedMode test chose which class created addAccountOption, so the
				// handler here matches the option that was registered.
				if (AppContext.IsManagedMode)
				{
					AddAccountCommand.AddAccount(commandArgs.ToArray());
				}
				else
				{
					AccountCommands.RunAddAccount(commandArgs.ToArray());
				}
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_AddAccountFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (editAccountOption.IsExists())
		{
			try
			{
				// Edit follows the same managed-mode split as add.
				if (AppContext.IsManagedMode)
				{
					AddAccountCommand.EditAccount(commandArgs.ToArray());
				}
				else
				{
					AccountCommands.RunEditAccount(commandArgs.ToArray());
				}
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_EditAccountFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (deleteAccountOption.IsExists())
		{
			try
			{
				if (AppContext.IsManagedMode)
				{
					// Thrown inside the try so managed mode still gets the usual log line, printed
					// message and failure code.
					throw new NotSupportedException(string.Format(Messages.Cmd_CommandNotSupported, deleteAccountOption.Name));
				}
				// Reached only outside managed mode, with the arguments after the switch.
				AccountCommands.RunDeleteAccount(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_DeleteAccountFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (addDriveOption.IsExists())
		{
			try
			{
				// Every drive branch passes the remaining arguments, then logs and prints
				// ex.Message on failure.
				MappedDriveCommands.AddMappedDrive(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_AddDriveFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (editDriveOption.IsExists())
		{
			try
			{
				MappedDriveCommands.EditMappedDrive(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_EditDriveFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (removeDriveOption.IsExists())
		{
			try
			{
				// Removal uses the same argument passing and error handling as the other drive
				// handlers.
				MappedDriveCommands.RemoveMappedDrive(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_RemoveDriveFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (mountOption.IsExists())
		{
			try
			{
				// Mount is matched through mountOption, the option returned by
				// CreateNetworkOption.
				MappedDriveCommands.MountDrive(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_MountFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (unmountOption.IsExists())
		{
			try
			{
				// Unmount is matched through unmountOption, the option returned by
				// CreateAccountOption.
				MappedDriveCommands.UnmountDrive(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_UnmountFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (proxyOption.IsExists())
		{
			try
			{
				// Proxy uses the option from NetworkCommands.MatchesSharedOption and is checked
				// after the drive switches.
				NetworkCommands.RunProxy(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_ProxyFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else if (clearCacheOption.IsExists())
		{
			try
			{
				// Clear cache is matched through clearCacheOption, the option returned by
				// CreateLabelOption, and is the last switch tested.
				MappedDriveCommands.ClearDriveCache(commandArgs.ToArray());
				result = 0;
			}
			catch (Exception ex)
			{
				AppLog.Error2(Messages.Cmd_ClearCacheFailed, ex);
				Console.WriteLine(ex.Message);
				result = ExitCodes.Failure;
			}
		}
		else
		{
			// No recognised switch also returns 0; help is printed only for no arguments or the
			// help switch, and other input prints nothing.
			if (args.Length == 0 || helpOption.IsExists())
			{
				// The getter returns the tree already built above, so the help text lists every
				// option that was registered.
				Console.Write(GetCommandTree.GetHelp());
				return 0;
			}
			return 0;
		}
		// Every switch branch assigns result in both its try and its catch, so it is always set
		// before this return.
		return result;
	}
}
