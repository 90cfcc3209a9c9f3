using System;
using System.Text;
using System.Text.RegularExpressions;
using TorbeRo.Base.Licensing;

/// <summary>
/// State of the product's licence.
/// </summary>
public enum LicenseState
{
	Unlicensed,
	TrialLicense,
	License
}

/// <summary>
/// Result of releasing the licence of this computer.
/// </summary>
public enum DriveRemovability
{
	None,
	LicenseReleased,
	NotReleased
}

/// <summary>
/// The user's licence details, kept in the settings folder.
/// </summary>
[Serializable]
public partial class LicenseSettings
{
	private static LicenseSettings s_instance;

	public static LicenseSettings Instance
	{
		get { return s_instance ?? (s_instance = Load()); }
	}

	public static string FilePath
	{
		get { return AppContext.SettingsFolder + "\\License.xml"; }
	}

	public string UserEmail { get; set; }

	public string UserName { get; set; }

	public string ActivateKey { get; set; }

	public void Save()
	{
		XmlSettingsFile.Save(this, FilePath);
	}

	private static LicenseSettings Load()
	{
		return XmlSettingsFile.Load<LicenseSettings>(FilePath, "Failed to read licence settings") ?? new LicenseSettings();
	}
}

/// <summary>
/// The licence as the licence server last confirmed it for this computer.
/// </summary>
public partial class LicenseInfo
{
	private LicenseState m_state = LicenseState.Unlicensed;

	public DateTime? ExpirationDate { get; private set; }

	public LicenseState EY()
	{
		return m_state;
	}

	/// <summary>
	/// Asks the licence server for a licence (or a trial) and keeps what it grants.
	/// </summary>
	public bool A(string email, string key, bool trial, out string error, out DateTime? expirationDate)
	{
		expirationDate = null;
		bool granted = trial
			? LicenseServer.RequestTrial(email, LicenseManager<LicenseService>.HardwareId, out error, out expirationDate)
			: LicenseServer.Activate(email, key, LicenseManager<LicenseService>.HardwareId, out error);
		if (granted)
		{
			m_state = trial ? LicenseState.TrialLicense : LicenseState.License;
			ExpirationDate = expirationDate;
		}
		return granted;
	}

	public static bool IsEmailAddress(string email)
	{
		return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}

/// <summary>
/// The product's licence checks. Every grant comes from the licence server.
/// </summary>
public static partial class LicenseManager<T>
{
	private static readonly LicenseInfo s_info = new LicenseInfo();

	/// <summary>
	/// Identifies this computer to the licence server.
	/// </summary>
	public static string HardwareId
	{
		get { return Environment.MachineName; }
	}

	public static bool B()
	{
		return s_info.EY() == LicenseState.License;
	}

	public static bool c()
	{
		return LicenseServer.IsAvailable();
	}

	public static bool A(string email)
	{
		return LicenseInfo.IsEmailAddress(email);
	}

	/// <summary>
	/// The request to send to the vendor for an offline activation.
	/// </summary>
	public static string A(string email, string key)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\n", email, key, HardwareId)));
	}

	public static bool A(string email, string key, string activationCode)
	{
		return LicenseServer.ActivateOffline(email, key, HardwareId, activationCode);
	}

	public static bool A(string email, string key, out string error)
	{
		DateTime? expirationDate;
		return s_info.A(email, key, false, out error, out expirationDate);
	}

	public static LicenseInfo a()
	{
		return s_info;
	}

	public static DateTime? D()
	{
		return s_info.ExpirationDate;
	}

	public static DriveRemovability f()
	{
		string error;
		return LicenseServer.Release(LicenseSettings.Instance.UserEmail, LicenseSettings.Instance.ActivateKey, HardwareId, out error)
			? DriveRemovability.LicenseReleased
			: DriveRemovability.NotReleased;
	}
}
