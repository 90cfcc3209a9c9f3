using System;
using System.Drawing;
using System.Reflection;
using TorbeRo.Drive.Options;

/// <summary>
/// The members the tray program reads, over the same store.
/// </summary>
public partial class AppContext
{
	private static ProductCommonMode? s_commonMode;

	public static string GetProductName()
	{
		return ProductName;
	}

	public static string ProductNumeLung
	{
		get { return ProductName; }
	}

	public static string ServiceName
	{
		get { return TorbeRo.Drive.Product.Resources.ServiceName; }
	}

	public static string GetProductId()
	{
		return TorbeRo.Drive.Product.Resources.ProductID;
	}

	/// <summary>
	/// Major.minor of the running program, as the tray's tooltips show it.
	/// </summary>
	public static string GetVersionShort()
	{
		Version version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
		return version.ToString(2);
	}

	/// <summary>
	/// A build branded for a vendor carries the vendor's custom code in the product resources.
	/// </summary>
	public static bool IsCustomBranding()
	{
		return !string.IsNullOrEmpty(TorbeRo.Drive.Product.Resources.CustomCode);
	}

	public static string GetBrandName()
	{
		return TorbeRo.Drive.Product.Resources.CustomCode;
	}

	public static bool IsMbs
	{
		get { return IsManagedMode; }
	}

	/// <summary>
	/// This is a release build.
	/// </summary>
	public static bool IsBetaBuild
	{
		get { return false; }
	}

	/// <summary>
	/// True once the expiry date the licence server gave has passed.
	/// </summary>
	public static bool IsTimeExpired()
	{
		DateTime? expires = LicenseManager<LicenseService>.D();
		return expires.HasValue && expires.Value < DateTime.Now;
	}

	public static ServiceSettings GetSettings()
	{
		return Options;
	}

	public static ServiceSettings OptionsData
	{
		get { return Options; }
	}

	public static ProductConfig GetProductConfig()
	{
		return CurrentProductConfig;
	}

	public static string GetProductFileName()
	{
		return ProductConfigPath;
	}

	/// <summary>
	/// The mode this run works in; the saved product config's mode unless set for this run.
	/// </summary>
	public static ProductCommonMode GetCommonMode()
	{
		return s_commonMode ?? CurrentProductConfig.CommonMode;
	}

	public static void SetCommonMode(ProductCommonMode mode)
	{
		s_commonMode = mode;
	}

	public static MappedDrives MappedDrives
	{
		get { return MappedDriveSettings; }
	}

	/// <summary>
	/// The accounts of the drives listed in the tray menu; null when no settings file exists.
	/// </summary>
	public static Accounts NetSettings
	{
		get { return t(); }
	}

	public static MappedDrives NetSettingsId
	{
		get { return MappedDriveSettings; }
	}

	/// <summary>
	/// A second set of accounts and drives; with one store every drive is listed through
	/// NetSettings, so there is none.
	/// </summary>
	public static Accounts DaSettings
	{
		get { return null; }
	}

	public static MappedDrives DaSettingsId
	{
		get { return null; }
	}

	public static Accounts GlobalOptions
	{
		get { return UserConfig; }
	}

	public static string BinFolder
	{
		get { return SettingsFolder + "\\Bin"; }
	}

	public static string ConfigFolder
	{
		get { return SettingsFolder; }
	}

	public static string GetSslIgnoreListPath()
	{
		return SettingsFolder + "\\SslIgnoreList.xml";
	}

	/// <summary>
	/// No priority is stored in the settings, so the service keeps the one it started with.
	/// </summary>
	public static void SetServicePriority()
	{
	}

	public static Icon GetIcon()
	{
		return TorbeRo.Drive.Product.Resources.MainIcon;
	}

	public static Icon CloudDriveIcon
	{
		get { return GetIcon(); }
	}

	public static string AntiVirusName
	{
		get { return "an antivirus program"; }
	}

	/// <summary>
	/// The tray's own log file, beside the settings.
	/// </summary>
	public static string GetLogFileName()
	{
		return SettingsFolder + "\\Logs\\TrayApp.log";
	}

	/// <summary>
	/// The client options (logging level among them) kept with the mapped drives.
	/// </summary>
	public static MappedDrives GetClientOptions()
	{
		return MappedDriveSettings;
	}
}
