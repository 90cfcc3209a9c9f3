using System;
using System.IO;
using TorbeRo.Client;
using TorbeRo.Drive.Options;

/// <summary>
/// The product's settings facade: one set of accounts, mapped drives, options and product
/// configuration, read lazily from the settings folder and saved back there. Every part reads
/// its settings through this class.
/// </summary>
public partial class AppContext
{
	private static readonly AppContext s_instance = new AppContext();
	private static string s_settingsFolder;
	private static Accounts s_accounts;
	private static MappedDrives s_mappedDrives;
	private static ServiceSettings s_options;
	private static ProductConfig s_productConfig;

	public static AppContext GetInstance()
	{
		return s_instance;
	}

	public CloudClient GetDriveEngine()
	{
		return CloudClient.Instance;
	}

	/// <summary>
	/// The product folder in the user's application data. Paths below it are joined with '\',
	/// as the settings classes expect.
	/// </summary>
	public static string SettingsFolder
	{
		get
		{
			return s_settingsFolder ?? (s_settingsFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + TorbeRo.Drive.Product.Resources.ProductSettingsFolder);
		}
		set
		{
			s_settingsFolder = value;
			Reload();
		}
	}

	/// <summary>
	/// Drops what was read, so the next access reads the files again.
	/// </summary>
	public static void Reload()
	{
		s_accounts = null;
		s_mappedDrives = null;
		s_options = null;
		s_productConfig = null;
	}

	public static string AccountsFilePath
	{
		get { return SettingsFolder + "\\Accounts.xml"; }
	}

	public static string LocalDataStoragePath { get { return AccountsFilePath; } }

	public static string RetailSettingsFilePath { get { return AccountsFilePath; } }

	public static string BusinessSettingsFilePath { get { return AccountsFilePath; } }

	public static string MappedDrivesFilePath
	{
		get { return SettingsFolder + "\\MappedDrives.xml"; }
	}

	public static string OptionsFilePath
	{
		get { return SettingsFolder + "\\Service.xml"; }
	}

	public static string ProductConfigPath
	{
		get { return SettingsFolder + "\\ProductConfig.xml"; }
	}

	/// <summary>
	/// Name of the host's remoting channel.
	/// </summary>
	public static string ServerPortName
	{
		get { return TorbeRo.Drive.Product.Resources.RemotingChannelName; }
	}

	public static string ProductName
	{
		get { return TorbeRo.Drive.Product.Resources.strProductDisplayName; }
	}

	public static string D()
	{
		return ProductName;
	}

	public static Accounts UserConfig
	{
		get { return s_accounts ?? (s_accounts = Accounts.Load(AccountsFilePath)); }
	}

	public static Accounts AccountSettings { get { return UserConfig; } }

	public static Accounts RetailAccountSettings { get { return UserConfig; } }

	public static Accounts BusinessAccountSettings { get { return UserConfig; } }

	public static MappedDrives RetailMappedDrives { get { return MappedDriveSettings; } }

	public static MappedDrives BusinessMappedDrives { get { return MappedDriveSettings; } }

	public static MappedDrives MappedDriveSettings
	{
		get { return s_mappedDrives ?? (s_mappedDrives = MappedDrives.Load(MappedDrivesFilePath)); }
	}

	public static ServiceSettings Options
	{
		get { return s_options ?? (s_options = ServiceSettings.Load(OptionsFilePath)); }
	}

	public static ProductConfig CurrentProductConfig
	{
		get { return s_productConfig ?? (s_productConfig = ProductConfig.Load(ProductConfigPath)); }
	}

	public static ProductConfig EnsureProductConfig()
	{
		return CurrentProductConfig;
	}

	public static ProductCommonMode ProductCommonMode
	{
		get { return CurrentProductConfig.CommonMode; }
	}

	public static Accounts w()
	{
		return UserConfig;
	}

	/// <summary>
	/// The accounts when a settings file exists, otherwise null.
	/// </summary>
	public static Accounts t()
	{
		return File.Exists(AccountsFilePath) ? UserConfig : null;
	}

	public static Accounts CurrentAccounts()
	{
		return UserConfig;
	}

	public static MappedDrives X()
	{
		return MappedDriveSettings;
	}

	/// <summary>
	/// Folder of the drives' cache databases as the host sets it.
	/// </summary>
	public static string CacheDatabaseFolder
	{
		get { return CommonDataFolder + "\\CacheDb"; }
	}

	public static string RetailAccountId
	{
		get { return CacheDatabaseFolder; }
	}

	public static string BusinessAccountId
	{
		get { return CacheDatabaseFolder; }
	}

	/// <summary>
	/// Managed mode: the product is deployed with an owner id of the managed backup service.
	/// </summary>
	public static bool HasOwnerId
	{
		get
		{
			Guid ownerId;
			return Guid.TryParse(TorbeRo.Drive.Product.Resources.SGOwnerID, out ownerId) && ownerId != Guid.Empty;
		}
	}

	public static bool IsManagedMode
	{
		get { return HasOwnerId; }
	}

	public static void SaveUserConfig()
	{
		Accounts.Save(UserConfig, AccountsFilePath);
	}

	public static void SaveOptions()
	{
		ServiceSettings.Save(Options, OptionsFilePath);
	}

	/// <summary>
	/// Nothing to push in this process: options are read through this class where they are used,
	/// and a running host reads them again when it restarts.
	/// </summary>
	public static void ApplyOptions()
	{
	}

	public static void Save()
	{
		SaveUserConfig();
		MappedDrives.Save(MappedDriveSettings, MappedDrivesFilePath);
	}

	public static void Y()
	{
		Save();
	}

	public static CacheOptions LoadCacheOptions()
	{
		return MappedDriveSettings.CacheOptions ?? (MappedDriveSettings.CacheOptions = new CacheOptions());
	}

	public static string DriverProductName()
	{
		return TorbeRo.Drive.Product.Resources.DriverProductName;
	}

	public static string ProductDisplayName()
	{
		return TorbeRo.Drive.Product.Resources.strProductDisplayName;
	}

	public static string ServiceLogFileName()
	{
		return TorbeRo.Drive.Product.Resources.LogFileName;
	}

	public static string ProductSettingsFolder
	{
		get { return TorbeRo.Drive.Product.Resources.ProductSettingsFolder; }
	}

	public static string PublisherSettingsFolder
	{
		get { return TorbeRo.Drive.Product.Resources.PublisherSettingsFolder; }
	}
}
