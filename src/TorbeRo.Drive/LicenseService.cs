/*
 * Static helpers forward to HttpAdapter and a connectivity check. Instance methods judge result
 * codes and build trial status from values supplied by LicenseManager<LicenseService>.
 */
using System;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.WebService.MBS;

public class LicenseService : ServiceLocator<ProductInfoProvider>
{
    public static bool TryValidate(out Exception error)
    {
        // error is always null here, so callers learn the outcome only from the return value.
        error = null;
        return IsConnectedToInternet();
    }

    /// <summary>
    /// Only Success and Warning count as acceptable; every other code, including unlisted values,
    /// is rejected.
    /// </summary>
    public bool IsAcceptable(ResultCode code)
    {
        if (code == ResultCode.Success || code == ResultCode.Warning)
            return true;

        return false;
    }

    public static CheckLicenseResponse CheckLicense(MbsSettings settings)
    {
        return HttpAdapter.CheckLicense(settings);
    }

    public static MBSBuildType GetBuildType()
    {
        return HttpAdapter.BuildType;
    }

    public static string GetVersionString()
    {
        return ((HardwareIdHasher)HttpAdapter).GetBuildVersion();
    }

    public HostedPlanTrialStatus GetTrialInfo()
    {
        return new HostedPlanTrialStatus { State = LicenseManager<LicenseService>.a().EY(), ExpirationDate = LicenseManager<LicenseService>.D() };
    }
}
