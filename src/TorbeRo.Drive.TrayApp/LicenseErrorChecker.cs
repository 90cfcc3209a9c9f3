using System;

/// <summary>
/// Decides whether the tray may go on without asking for a licence.
/// </summary>
internal static class LicenseErrorChecker
{
    /// <summary>
    /// True with a valid licence or trial; a failed check is given back in exception.
    /// </summary>
    public static bool CanContinue(out Exception exception)
    {
        exception = null;
        try
        {
            return LicenseManager<LicenseService>.IsLicenseValid();
        }
        catch (Exception ex)
        {
            exception = ex;
            return false;
        }
    }
}
