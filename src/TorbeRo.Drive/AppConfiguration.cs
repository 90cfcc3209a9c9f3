using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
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

	public static ClientSettings Settings
	{
		get { return s_settings ?? (s_settings = Load()); }
	}

	/// <summary>
	/// The client's log file, in the chosen log folder or in the settings folder's Logs.
	/// </summary>
	public static string LogFilePath
	{
		get
		{
			string folder = String.IsNullOrEmpty(Settings.Logging.LogFolder) ? AppContext.SettingsFolder + "\\Logs" : Settings.Logging.LogFolder;
			return Path.Combine(folder, "Client.log");
		}
	}

	public static Icon TrayIcon()
	{
		return TorbeRo.Drive.Product.Resources.MainIcon;
	}

	public static void SaveSettings()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		using (var stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.Read))
		{
			new XmlSerializer(typeof(ClientSettings)).Serialize(stream, Settings);
		}
	}

	private static ClientSettings Load()
	{
		try
		{
			if (File.Exists(FilePath))
			{
				using (var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return (ClientSettings)new XmlSerializer(typeof(ClientSettings)).Deserialize(stream);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error2("Failed to read client settings", ex);
		}
		return new ClientSettings();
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
