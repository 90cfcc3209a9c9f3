using System;
using System.Drawing;
using System.IO;
using TorbeRo.Drive.Options;

/// <summary>
/// Settings of the tray program and its windows, kept in the settings folder.
/// </summary>
public static class AppConfiguration
{
	private static ClientSettings s_settings;

	public static string FilePath
	{
		get { return AppContext.SettingsFolder + "\\Client.xml"; }
	}

	/// <summary>
	/// The settings; the log folder is the settings folder's Logs until one is chosen.
	/// </summary>
	public static ClientSettings Settings
	{
		get
		{
			if (s_settings == null)
			{
				s_settings = Load();
				if (s_settings.Logging == null)
				{
					s_settings.Logging = new LogSettings();
				}
				if (String.IsNullOrEmpty(s_settings.Logging.LogFolder))
				{
					s_settings.Logging.LogFolder = AppContext.SettingsFolder + "\\Logs";
				}
			}
			return s_settings;
		}
	}

	/// <summary>
	/// The client's log file in the chosen log folder.
	/// </summary>
	public static string LogFilePath
	{
		get { return Path.Combine(Settings.Logging.LogFolder, "Client.log"); }
	}

	public static Icon TrayIcon()
	{
		return TorbeRo.Drive.Product.Resources.MainIcon;
	}

	public static void SaveSettings()
	{
		XmlSettingsFile.Save(Settings, FilePath);
	}

	private static ClientSettings Load()
	{
		return XmlSettingsFile.Load<ClientSettings>(FilePath, "Failed to read client settings") ?? new ClientSettings();
	}
}

[Serializable]
public class ClientSettings
{
	public LogSettings Logging { get; set; } = new LogSettings();

	public bool CountersAlwaysOnTop { get; set; }

	public bool ShowNewVersionDialog { get; set; } = true;

	public string LastAcceptedVersion { get; set; }
}
