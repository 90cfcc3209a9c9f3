using System;

/// <summary>
/// The licence as the UI reports it. LicenseValidOrUnknown, LicenseExpired and
/// LicenseInvalid are the tray's names of IsValid, Expired and Unlicensed.
/// </summary>
public enum LicenseStatus
{
	IsValid,
	LicenseValidOrUnknown = IsValid,
	Trial,
	Basic,
	Pro,
	Expired,
	LicenseExpired = Expired,
	Unlicensed,
	LicenseInvalid = Unlicensed
}

public partial class LicenseSettings
{
	/// <summary>The user chose to go on without a licence key.</summary>
	public bool ContinueWithFree { get; set; }
}

public partial class LicenseInfo
{
	/// <summary>
	/// IsValid while a trial the licence server granted has not expired.
	/// </summary>
	public LicenseStatus GetState()
	{
		if (EY() != LicenseState.TrialLicense)
		{
			return LicenseStatus.Unlicensed;
		}
		return ExpirationDate.HasValue && ExpirationDate.Value > DateTime.Now ? LicenseStatus.IsValid : LicenseStatus.Expired;
	}

	public LicenseStatus GetStatus()
	{
		if (EY() == LicenseState.License)
		{
			return LicenseStatus.Pro;
		}
		LicenseStatus trial = GetState();
		return trial == LicenseStatus.IsValid ? LicenseStatus.Trial : trial;
	}

	/// <summary>
	/// The computer's details as a trial request sends them.
	/// </summary>
	public static string GetEnvironmentDetails(string environment)
	{
		return environment ?? string.Empty;
	}

	/// <summary>Whole days left of the trial; 0 when none is left.</summary>
	public int GetRemainingDays()
	{
		if (!ExpirationDate.HasValue || ExpirationDate.Value <= DateTime.Now)
		{
			return 0;
		}
		return (int)Math.Ceiling((ExpirationDate.Value - DateTime.Now).TotalDays);
	}
}

/// <summary>
/// The licence checks the UI makes.
/// </summary>
public static partial class LicenseManager<T>
{
	public static LicenseInfo GetLicense()
	{
		return s_info;
	}

	/// <summary>The licence info whose state tells whether a trial runs.</summary>
	public static LicenseInfo IsTrial()
	{
		return s_info;
	}

	public static bool IsRegistered()
	{
		return B();
	}

	/// <summary>Managed builds are licensed through the managed backup service.</summary>
	public static bool IsMbsEdition()
	{
		return AppContext.IsManagedMode;
	}

	public static string GetProductCode()
	{
		return TorbeRo.Drive.Product.Resources.ProductID;
	}

	public static string GetProductName()
	{
		return AppContext.ProductName;
	}

	public static DateTime? LicenseExpirationDate()
	{
		return D();
	}
}
