using System;
using System.Net.NetworkInformation;
using System.Reflection;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.WebService.MBS;

/// <summary>
/// Gives a service class the one provider it talks to.
/// </summary>
public class ServiceLocator<T> where T : new()
{
	private static readonly T s_provider = new T();

	protected static T HttpAdapter
	{
		get { return s_provider; }
	}

	protected static bool IsConnectedToInternet()
	{
		return NetworkInterface.GetIsNetworkAvailable();
	}
}

/// <summary>
/// Identifies this build and computer to the licence services.
/// </summary>
public class HardwareIdHasher
{
	public string GetBuildVersion()
	{
		return Assembly.GetExecutingAssembly().GetName().Version.ToString();
	}
}

/// <summary>
/// Product information and licence answers of the managed backup service.
/// </summary>
public class ProductInfoProvider : HardwareIdHasher
{
	public MBSBuildType BuildType
	{
		get { return MBSBuildType.Desktop; }
	}

	public CheckLicenseResponse CheckLicense(MbsSettings settings)
	{
		return new EndUser2 { Url = settings.WebServiceUrlEndUser }.CheckUserLicense(new CheckLicenseRequest { UserEmail = settings.UserEmail, Password = settings.UserPassword });
	}
}

public enum ResultCode
{
	Success,
	Warning,
	Error
}

/// <summary>
/// Trial state of the product as the host reports it to its clients.
/// </summary>
[Serializable]
public class HostedPlanTrialStatus
{
	public LicenseState State { get; set; }

	public DateTime? ExpirationDate { get; set; }
}
