/*
 * Launches a helper executable from the entry assembly's folder through the shell, with a verb
 * from the string table, and reports whether it finished with the expected exit code. Each static
 * Launch method builds a fresh runner and sets the operation argument, adding the owner window
 * handle when there is one. It sets the expected code to 0 and then calls Run, which blocks until
 * the helper exits. A user declining the launch gives false with the cancel flag set; any other
 * start failure is logged and rethrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Localization;

public class ElevatedCommandRunner
{
	public const string MainWindowSwitch = "/mainwindow";
	public const string RemoveDiskDriverSwitch = "/removediskdriver";
	public const string InstallDiskDriverSwitch = "/installdiskdriver";
	public const string CheckDiskDriverSwitch = "/checkdiskdriver";
	public const string ReleaseLicenseSwitch = "/releaselicense";
	public const string StopServiceSwitch = "/stopservice";
	public const string StartServiceSwitch = "/startservice";
	public const string RestartServiceSwitch = "/restartservice";

	public const int ExitCodeOk = 0;
	public const int ExitCodeNone = 0;
	public const int ExitCodeDefault = 0;

	/// <summary>
	/// The operation was canceled by the user.
	/// </summary>
	/// <remarks>Windows SDK: WinError.h</remarks>
	private const int ERROR_CANCELLED = 1223;

	readonly BackgroundWorker m_doWorkThread;
	readonly System.Threading.ManualResetEvent m_doWork;
	private Exception m_lastException;
	private bool m_lastResult;
	private string m_arguments;
	private int m_serviceExitCode;
	/// <summary>
	/// Set only by Run when the shell start fails with ERROR_CANCELLED; cleared at the start of
	/// each Run.
	/// </summary>
	private bool m_cancelledByUser;

	public string GetArguments()
	{
		return m_arguments;
	}
	public void SetArguments(string value)
	{
		m_arguments = value;
	}
	public int GetExpectedExitCode()
	{
		return m_serviceExitCode;
	}
	public void SetExpectedExitCode(int value)
	{
		m_serviceExitCode = value;
	}
	public bool IsCancelledByUser()
	{
		return m_cancelledByUser;
	}
	private void SetCancelledByUser(bool value)
	{
		m_cancelledByUser = value;
	}

	public ElevatedCommandRunner()
	{
		m_doWork = new System.Threading.ManualResetEvent(false);
	}
	/// <summary>
	/// Starts the helper process elevated and waits for it to exit
	/// </summary>
	/// <returns><see langword="true"/> if the process exited with the expected exit code, otherwise <see langword="false"/>.</returns>
	private bool Run()
	{
		SetCancelledByUser(false);
		string exeName = StringTable.Entry310();
		// The helper must sit beside the entry assembly; its file name replaces the assembly's in
		// the path.
		string curDllFile = Assembly.GetEntryAssembly().Location;
		string path = System.IO.Path.GetDirectoryName(curDllFile);
		curDllFile = System.IO.Path.Combine(path, exeName);

		System.Diagnostics.Process process = new System.Diagnostics.Process();
		process.StartInfo.FileName = curDllFile;
		process.StartInfo.Arguments = GetArguments();
		process.StartInfo.Verb = StringTable.Entry311();
		process.StartInfo.CreateNoWindow = true;
		// Verb is honoured only when the shell starts the process, so UseShellExecute must stay
		// true.
		process.StartInfo.UseShellExecute = true;
		process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
		bool result = false;
		try
		{
			AppLogger.Info3(StringTable.Entry312() + exeName + StringTable.Entry313() + GetArguments());
			result = process.Start();
		}
		catch (System.ComponentModel.Win32Exception winErr)
		{
			// Native code 1223 means the user cancelled the start; this is treated as a cancel
			// rather than an error, so nothing is rethrown.
			if (winErr.NativeErrorCode == ERROR_CANCELLED)
			{
				SetCancelledByUser(true);
				AppLogger.Info2(StringTable.Entry314() + exeName + StringTable.Entry313() + GetArguments(), winErr);
			}
			else
			{
				AppLogger.Error2(StringTable.Entry315() + exeName + StringTable.Entry313() + GetArguments(), winErr);
				m_lastException = winErr;
			}
			m_lastResult = false;
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry316(), ex);
			m_lastException = ex;
			m_lastResult = false;
		}

		// result is false both after a caught exception and when Start reports that no new process
		// was started.
		if (result)
		{
			AppLogger.Info3(StringTable.Entry317() + exeName + StringTable.Entry313() + GetArguments());

			// Waits without a timeout, blocking the calling thread until the helper exits.
			process.WaitForExit();
			AppLogger.InfoFormat3(StringTable.Entry318(), exeName, GetArguments(), process.ExitCode);

			// Example: with expected code 0, helper exit code 0 gives true and exit code 1 gives
			// false.
			m_lastResult = process.ExitCode == GetExpectedExitCode();
		}
		else
		{
			AppLogger.Info3(StringTable.Entry319() + exeName + StringTable.Entry313() + GetArguments());

			m_lastResult = false;
		}
		// Errors other than a user cancel surface to the caller here, after the not-started
		// message has been logged.
		if (m_lastException != null)
			throw m_lastException;
		return m_lastResult;
	}
	/// <summary>
	/// Start Main User Interface window
	/// </summary>
	public static bool LaunchMainWindow(IWin32Window ownerWindow)
	{
		ElevatedCommandRunner sm = new ElevatedCommandRunner();
		sm.SetArguments(BuildArguments(StringTable.Entry320(), ownerWindow));
		sm.SetExpectedExitCode(0);
		return sm.Run();
	}

	public static bool LaunchDiskDriverInstall(IWin32Window ownerWindow)
	{
		ElevatedCommandRunner sm = new ElevatedCommandRunner();
		sm.SetArguments(BuildArguments(StringTable.Entry321(), ownerWindow));
		sm.SetExpectedExitCode(0);
		return sm.Run();
	}

	public static bool LaunchDiskDriverRemoval(IWin32Window ownerWindow)
	{
		ElevatedCommandRunner sm = new ElevatedCommandRunner();
		sm.SetArguments(BuildArguments(StringTable.Entry322(), ownerWindow));
		sm.SetExpectedExitCode(0);
		return sm.Run();
	}

	public static bool LaunchServiceStart(IWin32Window ownerWindow)
	{
		ElevatedCommandRunner sm = new ElevatedCommandRunner();
		sm.SetArguments(BuildArguments(StringTable.Entry323(), ownerWindow));
		sm.SetExpectedExitCode(0);
		return sm.Run();
	}

	public static bool LaunchServiceStop(IWin32Window ownerWindow)
	{
		ElevatedCommandRunner sm = new ElevatedCommandRunner();
		sm.SetArguments(BuildArguments(StringTable.Entry324(), ownerWindow));
		sm.SetExpectedExitCode(0);
		return sm.Run();
	}

	private static string BuildArguments(string opCode, IWin32Window ownerWindow)
	{
		// Without a window, or with a zero handle, only the operation switch is passed; otherwise
		// it is formatted together with a second string-table entry and the numeric handle.
		if (ownerWindow != null && ownerWindow.Handle != IntPtr.Zero)
		{
			return String.Format(StringTable.Entry325(), opCode, StringTable.Entry326(), ownerWindow.Handle);
		}
		return opCode;
	}

	public static int StartupMode = 1;
}
