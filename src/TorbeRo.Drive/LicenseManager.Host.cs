using System;

public static partial class LicenseManager<T>
{
	private static readonly LicenseService s_license = new LicenseService();

	/// <summary>
	/// The licence service the product's checks go through.
	/// </summary>
	public static object License
	{
		get { return s_license; }
	}

	/// <summary>
	/// True when the licence server granted a licence, or a trial that has not expired, to this process.
	/// </summary>
	public static bool IsTrialOrLicenced
	{
		get { return IsLicenseValid(); }
	}

	/// <summary>
	/// Asks the licence server to confirm the saved licence key; without a grant the check fails
	/// and message says why.
	/// </summary>
	public static bool CheckLicense(out string message, out bool showWarning)
	{
		showWarning = false;
		message = null;
		if (IsTrialOrLicenced)
		{
			return true;
		}
		LicenseSettings settings = LicenseSettings.Instance;
		if (string.IsNullOrEmpty(settings.ActivateKey))
		{
			message = "The product is not activated.";
			return false;
		}
		return A(settings.UserEmail, settings.ActivateKey, out message);
	}
}
