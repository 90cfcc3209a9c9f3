using System;
using System.IO;

/// <summary>
/// Process exit codes of the console tool.
/// </summary>
static class ExitCodes
{
	public const int Failure = 2;
}

/// <summary>
/// Where the console tool writes its log, and the contact for offline licence requests.
/// </summary>
static class LogFileLocator
{
	public static string GetLogFilePath()
	{
		return AppContext.SettingsFolder + "\\" + Messages.AppLogName + ".log";
	}

	public static string C()
	{
		return TorbeRo.Drive.Product.Resources.SupportEmail;
	}
}

/// <summary>
/// Tells whether a drive letter is already in use by this machine.
/// </summary>
static class DriveLetterChecker
{
	public static bool IsRootDirectoryExists(string driveLetter)
	{
		return Directory.Exists(driveLetter.Trim().TrimEnd(':', '\\') + ":\\");
	}
}

/// <summary>
/// Builds the names of the per-drive cache files.
/// </summary>
static class TextTemplate
{
	/// <summary>
	/// Appends the account-specific part to the template.
	/// </summary>
	public static string ModifyStringByAccountType(string template, string value)
	{
		return template + value;
	}
}
