/// <summary>
/// Fixed strings of the tray program: names, formats, menu texts and messages.
/// Tray tooltip texts must stay under 63 characters once filled in.
/// </summary>
internal static class AppInfo
{
    public const string MBSCheck = "MBS license check failed.";
    /// <summary>
    /// Constants with a {0} placeholder are format strings that need one argument. The others are
    /// shown as they stand.
    /// </summary>
    public const string NoserviceConnection = "Unable to connect to the {0} service.";
    public const string PotentialAVProductProblem = "The service may be blocked by {0}.";
    public const string CountersMenuItem = "Counters...";
    public const string OperationsMenuItem = "Operations...";
    public const string MultipartUploadsMenuItem = "Multipart uploads...";
    public const string IsolateDriveMenuItem = "Isolate drives";
    public const string UnmountAllDrivesMenuItem = "Unmount all drives";
    /// <summary>
    /// Begins with a space, so it can follow another text directly.
    /// </summary>
    public const string TrayIconText = " is starting";
    public const string StartGateway = "Start gateway";
    public const string StartCloudDrive = "Start drive";
    public const string DriveStatusInfo = "Drive {0}: {1}";
    public const string Looking = "Looking...";
    public const string NoDriveMenuItem = "No drives";
    public const string BadAccountId = "Account not found: {0}";
    public const string BadCloudType = "Unknown cloud type: {0}";
    public const string DriveContainer = "{0}: {1}";
    public const string DriveMount = "Mount";
    public const string DriveUnmount = "Unmount";
    public const string DriveExplore = "Explore";
    /// <summary>
    /// Turns a drive letter into a root path. For example, "X" gives X:\.
    /// </summary>
    public const string DriveExploreLink = "{0}:\\";
    public const string FailedToExploreDrive = "Unable to open {0}";
    public const string FailedToShowDrive = "Unable to open the drive.";
    public const string ServiceRestarting = "{0} is restarting.";
    public const string ReleasingCache = "Releasing the cache.";
    /// <summary>
    /// A file name only, with no folder.
    /// </summary>
    public const string HelpFile = "TordaFenDrive.chm";
    public const string HelpFailed = "Unable to open help.";
    public const string NoValidLicense = "No valid license to release.";
    public const string ErrorFailedToReleaseLicense = "Unable to release the license.";
    /// <summary>
    /// The value equals its name. Program compares the tray context's Tag with it through h() to
    /// end startup with Failure.
    /// </summary>
    public const string ReactivationCancelled = "ReactivationCancelled";
    public const string FailedToStopCachingProcessTitle = "Unable to stop the drive service";
    public const string ServiceRunningException = "The service is still running.";
    public const string FailedToUnmountDriveTitle = "Unable to unmount drives";
    public const string DisconnectFromRemoteFail = "Unable to disconnect from the service.";
    public const string UnregisterDriveFail = "Unable to stop the workers.";

    /// <summary>
    /// Returns the product name that Main gives to ProductTracker.
    /// </summary>
    public static string A()
    {
        return "TordaFen Drive";
    }

    /// <summary>
    /// Returns the log name that Program uses when it creates its event source.
    /// </summary>
    public static string a()
    {
        return "Application";
    }

    public static string B()
    {
        return "Tray application is starting.";
    }

    /// <summary>
    /// Takes the product name and then the file version.
    /// </summary>
    public static string b()
    {
        return "{0} version {1}";
    }

    public static string C()
    {
        return "Event log source is not available.";
    }

    public static string c()
    {
        return "Unable to load the gateway endpoint.";
    }

    /// <summary>
    /// The shown form of the endpoint error, with the exception message. c() is the log line
    /// without it.
    /// </summary>
    public static string D()
    {
        return "Unable to load the gateway endpoint: {0}";
    }

    public static string d()
    {
        return "Gateway";
    }

    public static string E()
    {
        return "Gateway endpoint is not set.";
    }

    public static string e()
    {
        // Shown in a message box just before Main returns Failure.
        return "The gateway endpoint is not set. The application will close.";
    }

    public static string F()
    {
        return "Gateway endpoint: {0}";
    }

    /// <summary>
    /// Passed as the first argument to ClientOptionsLoader.Load.
    /// </summary>
    public static string f()
    {
        return "TordaFenDrive";
    }

    /// <summary>Encrypted value; left empty here.</summary>
    public static string G()
    {
        return string.Empty;
    }

    /// <summary>
    /// Placed between the product id and the user's SID in the single-instance name. For example,
    /// id P and SID S give P_Tray_S without branding.
    /// </summary>
    public static string g()
    {
        return "_Tray_";
    }

    public static string H()
    {
        return "The tray application is already running.";
    }

    /// <summary>
    /// Returns the constant rather than a literal, so the two values cannot drift apart.
    /// </summary>
    public static string h()
    {
        return ReactivationCancelled;
    }

    public static string I()
    {
        return "Tray application failed to start.";
    }

    /// <summary>
    /// Used by the unhandled exception handler for the event log and for the log, with the
    /// exception object formatted into {0}.
    /// </summary>
    public static string i()
    {
        return "Unhandled exception: {0}";
    }

    public static string J()
    {
        return "Unhandled exception.";
    }

    /// <summary>
    /// Builds the message of the Exception that wraps a thrown object that is not an Exception.
    /// </summary>
    public static string j()
    {
        return "Unexpected error: {0}";
    }

    public static string K()
    {
        return "Unhandled thread exception.";
    }

    /// <summary>
    /// Returns a single space.
    /// </summary>
    public static string k()
    {
        return " ";
    }

    public static string L()
    {
        return "Drive is disabled";
    }

    /// <summary>
    /// Takes a version as {0}.
    /// </summary>
    public static string l()
    {
        return "Drive service stopped (v{0})";
    }

    public static string M()
    {
        return "Drive service not running (v{0})";
    }

    public static string m()
    {
        return "The drive service (version {0}) is not running.";
    }

    /// <summary>
    /// Adds the not-activated suffix to its one argument.
    /// </summary>
    public static string N()
    {
        return "{0} - not activated";
    }

    public static string aF()
    {
        return "Drive.TrayApp";
    }

    public static string ae()
    {
        return "activityIcon_";
    }

    public static string af()
    {
        return "Unable to build the activity icons.";
    }
}
