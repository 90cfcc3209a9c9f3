using System;

public partial class LicenseInfo
{
	public string GetProductName()
	{
		return AppContext.ProductName;
	}
}

/// <summary>
/// The licence checks the tray program makes.
/// </summary>
public static partial class LicenseManager<T>
{
	public static LicenseInfo GetInstance()
	{
		return s_info;
	}

	/// <summary>
	/// A licence, or a trial that has not expired, granted by the licence server.
	/// </summary>
	public static bool IsLicenseValid()
	{
		LicenseState state = s_info.EY();
		return state == LicenseState.License
			|| (state == LicenseState.TrialLicense && s_info.ExpirationDate.HasValue && s_info.ExpirationDate.Value > DateTime.Now);
	}

	public static LicenseStatus ReleaseLicense()
	{
		return f() == DriveRemovability.LicenseReleased ? LicenseStatus.LicenseValidOrUnknown : LicenseStatus.LicenseInvalid;
	}
}
