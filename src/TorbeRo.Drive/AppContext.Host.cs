using System;
using System.IO;
using TorbeRo.Drive.Options;

/// <summary>
/// The members the host reads: its folders and file names, the working mode and the options,
/// all from the one store above.
/// </summary>
public partial class AppContext
{
	public static string ApplicationSystemName
	{
		get { return TorbeRo.Drive.Product.Resources.ServiceName; }
	}

	/// <summary>
	/// The machine-wide settings folder; the common accounts and drives live here.
	/// </summary>
	public static string CommonDataFolder
	{
		get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + ProductSettingsFolder; }
	}

	public static string CommonSettingsFolder
	{
		get { return CommonDataFolder; }
	}

	public static string UserDataFolder()
	{
		return SettingsFolder;
	}

	public static string ConfigFolderName()
	{
		return PublisherSettingsFolder;
	}

	public static string UserFolderName()
	{
		return ProductSettingsFolder;
	}

	public static string InstallationFolder
	{
		get { return Path.GetDirectoryName(typeof(AppContext).Assembly.Location); }
	}

	public static string DateSuffix
	{
		get { return DateTime.Now.ToString("_yyyy-MM-dd") + ".log"; }
	}

	public static string MachineName
	{
		get { return Environment.MachineName; }
	}

	/// <summary>
	/// A branded build; never true here, so the licence check always runs.
	/// </summary>
	public static bool IsCustomBuild
	{
		get { return false; }
	}

	public static string BuildName
	{
		get { return TorbeRo.Drive.Product.Resources.CustomCode; }
	}

	public static string AccountsSettingsFileName
	{
		get { return "Accounts.xml"; }
	}

	public static string AccountsFileName()
	{
		return AccountsSettingsFileName;
	}

	public static string MappedDrivesFileName
	{
		get { return "MappedDrives.xml"; }
	}

	public static string UploadRulesFileName
	{
		get { return "UploadRules.xml"; }
	}

	public static string SslIgnoreHostsFileName()
	{
		return "SslIgnoreHosts.xml";
	}

	public static ServiceSettings CommonOptions
	{
		get { return Options; }
	}

	public static ServiceSettings ApplicationContext
	{
		get { return Options; }
	}

	public static ServiceSettings GatewaySettings()
	{
		return Options;
	}

	public static ProductConfig BackupSettings
	{
		get { return CurrentProductConfig; }
	}

	/// <summary>
	/// The drives of the common folder, or null when it has none.
	/// </summary>
	public static MappedDrives CommonMappedDrives
	{
		get
		{
			string path = Path.Combine(CommonDataFolder, MappedDrivesFileName);
			return File.Exists(path) ? MappedDrives.Load(path) : null;
		}
	}

	/// <summary>
	/// The managed backup service link is on when the product carries its owner id.
	/// </summary>
	public static bool IsMbsMode()
	{
		return HasOwnerId;
	}

	public static bool IsMbsInstalled()
	{
		return IsMbsMode();
	}

	public static bool IsBackupAppInstalled()
	{
		return IsMbsInstalled();
	}

	/// <summary>
	/// The user's working mode, kept in the user settings file of the settings folder.
	/// </summary>
	public static ProductCommonMode GetLoginMode()
	{
		UserSetting setting = UserSetting.Load(Path.Combine(SettingsFolder, UserSetting.UserSettingsFileName));
		return setting == null ? CurrentProductConfig.CommonMode : setting.PersonMode;
	}

	public static void SetLoginMode(ProductCommonMode mode)
	{
		string path = Path.Combine(SettingsFolder, UserSetting.UserSettingsFileName);
		UserSetting setting = UserSetting.Load(path) ?? new UserSetting();
		setting.PersonMode = mode;
		UserSetting.Save(setting, path);
	}
}
