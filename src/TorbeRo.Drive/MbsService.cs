using TorbeRo.Drive.Options;

/// <summary>
/// Sign-in to the managed backup service.
/// </summary>
public static class MbsService
{
	/// <summary>
	/// Signs in with the settings' e-mail and password; throws when the service refuses or can't
	/// be reached.
	/// </summary>
	public static void TestConnectionRegister(MbsSettings settings)
	{
		LicenseService.CheckLicense(settings);
	}
}
