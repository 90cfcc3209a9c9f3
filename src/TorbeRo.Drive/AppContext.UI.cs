using System;
using System.IO;
using TorbeRo.Drive.Options;
using ProductResources = TorbeRo.Drive.Product.Resources;

/// <summary>
/// The names the UI reads the facade by. Every member that means accounts, mapped drives,
/// service options or product configuration returns the one store of AppContext.cs.
/// </summary>
public partial class AppContext
{
	private static string s_masterPasswordCheck;


	public static string GetAppName() { return ProductName; }

	public static string GetProductTitle() { return ProductName; }

	public static string ProductLongName() { return ProductName; }

	public static string GetApplicationName() { return ProductName; }

	public static string GetCompanyName() { return ProductResources.PublisherDisplayName; }

	public static string GetProductCode() { return ProductResources.ProductID; }

	public static string GetServiceDisplayName() { return ProductResources.ServiceName; }

	public static string GetServiceExecutablePath() { return ProductResources.HostProcessName; }

	public static string PurchaseUrl() { return ProductResources.BuyPage; }

	/// <summary>Token naming the product's release channel in a version query.</summary>
	public static string GetLatestVersionToken() { return ProductResources.ProductAlias; }

	public static string GetReportPrefix() { return ProductResources.ProductAlias; }

	// Accounts.
	public static Accounts Config { get { return UserConfig; } }

	public static Accounts Cloud { get { return UserConfig; } }

	public static Accounts UserAccounts { get { return UserConfig; } }

	/// <summary>The machine-wide store; this product keeps one store, the user's.</summary>
	public static Accounts AllUsersAccounts { get { return null; } }

	public static Accounts GetCurrent() { return UserConfig; }

	public static Accounts GetAccounts() { return UserConfig; }

	public static Accounts GetCommonAccounts() { return UserConfig; }

	public static Accounts GetPartnerApp() { return UserConfig; }

	// Mapped drives.
	public static MappedDrives TaskMgr { get { return MappedDriveSettings; } }

	public static MappedDrives UserMappedDrives { get { return MappedDriveSettings; } }

	public static MappedDrives CurrentUserMappedDrives { get { return MappedDriveSettings; } }

	public static MappedDrives AllUsersMappedDrives { get { return null; } }

	public static MappedDrives ActiveHelper { get { return MappedDriveSettings; } }

	public static MappedDrives CommonHelper { get { return MappedDriveSettings; } }

	public static MappedDrives ProductHelper { get { return MappedDriveSettings; } }

	public static MappedDrives GetProductOptions() { return MappedDriveSettings; }

	public static MappedDrives GetRemoteOptions() { return MappedDriveSettings; }

	public static MappedDrives GetMappedDrives() { return MappedDriveSettings; }

	public static MappedDrives GetCommonMappedDrives() { return MappedDriveSettings; }

	public static void LoadCommonMappedDrives() { }

	public static string UserMappedDrivesSettingsPath { get { return MappedDrivesFilePath; } }

	public static string AllUsersMappedDrivesSettingsPath { get { return MappedDrivesFilePath; } }

	/// <summary>
	/// Saves the drives, so the host finds a drive it is asked to mount.
	/// </summary>
	public static void CreateRequestToMountFile() { Save(); }

	public static void SaveTasks() { Save(); }

	// Service options and product configuration.
	public static ServiceSettings Instance { get { return Options; } }

	public static ServiceSettings GetOptionsGateway() { return Options; }

	public static ServiceSettings GetDesktopConfig() { return Options; }

	public static ProductCommonMode GetProductCommonMode() { return ProductCommonMode; }

	public static ProductCommonMode ActivationScope { get { return ProductCommonMode; } }

	/// <summary>Drives are mapped on this machine, not through a gateway.</summary>
	public static bool IsLocalMachine { get { return !Options.ActiveDirectoryGateway; } }

	/// <summary>
	/// Saves accounts, drives and service options.
	/// </summary>
	public static void SaveAll()
	{
		Save();
		SaveOptions();
	}

	/// <summary>
	/// A value encrypted with the master password, kept beside the accounts; empty when no master
	/// password protects them.
	/// </summary>
	public static string GetMasterPasswordCheck()
	{
		if (s_masterPasswordCheck == null)
		{
			s_masterPasswordCheck = File.Exists(MasterPasswordFilePath) ? File.ReadAllText(MasterPasswordFilePath) : string.Empty;
		}
		return s_masterPasswordCheck;
	}

	public static void SetMasterPasswordCheck(string value)
	{
		s_masterPasswordCheck = value ?? string.Empty;
		Directory.CreateDirectory(Path.GetDirectoryName(MasterPasswordFilePath));
		File.WriteAllText(MasterPasswordFilePath, s_masterPasswordCheck);
	}

	private static string MasterPasswordFilePath
	{
		get { return SettingsFolder + "\\MasterPassword.txt"; }
	}

	// Build kind: a plain build of the product.
	public static bool IsOEM() { return false; }

	public static bool HideAbout() { return false; }

	public static bool IsPartnerBuild() { return false; }

	public static string GetPartnerGuid() { return Guid.Empty.ToString(); }

	// Files the diagnostic report collects.
	public static string GetServiceLogFile() { return Path.Combine(LogFolder, ProductResources.LogFileName); }

	public static string GetClientLogFile() { return TordaFenLoggerFile(); }

	public static string GetClientArchiveLogFile() { return TordaFenLoggerFile() + ".1"; }

	public static string GetBandwidthLogFile() { return Path.Combine(LogFolder, "Bandwidth.log"); }

	public static string GetBandwidthArchiveLogFile() { return GetBandwidthLogFile() + ".1"; }

	public static string GetThrottlingLogFolderName() { return "Throttling"; }

	public static string GetLicenseFile() { return LicenseSettings.FilePath; }

	public static string GetCloudLicenseInfoFile() { return SettingsFolder + "\\CloudLicense.xml"; }

	public static string GetMbsLicenseFile() { return SettingsFolder + "\\MbsLicense.xml"; }

	public static string GetPartnerIdFile() { return SettingsFolder + "\\Partner.txt"; }

	private static string LogFolder
	{
		get { return SettingsFolder + "\\Logs"; }
	}

	private static string TordaFenLoggerFile()
	{
		return string.IsNullOrEmpty(TorbeRo.Base.TordaFenLogger.LogFileName) ? Path.Combine(LogFolder, "Client.log") : TorbeRo.Base.TordaFenLogger.LogFileName;
	}
}
