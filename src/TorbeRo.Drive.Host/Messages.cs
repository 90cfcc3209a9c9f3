/// <summary>
/// Fixed strings of the host: switch names, file and registry names, log formats and messages.
/// </summary>
internal static class Messages
{
    /// <summary>
    /// Written by Launcher.DisplayHelpMessage before the usage text of the switches; the \r\n pairs
    /// give Windows line breaks.
    /// </summary>
    public const string HelpHeader = "Drive host.\r\nOptions:\r\n";
    /// <summary>
    /// Switch names are matched by the command line parser in Launcher.Main, and each description
    /// constant next to a switch goes into the same Check and appears in the help text.
    /// </summary>
    public const string cmdParameter_SingleUserMode = "/singleuser";
    public const string cmdParameterDesc_SingleUserMode = "Run for the current user only.";
    public const string cmdParameter_MultiUserMode = "/multiuser";
    public const string cmdParameterDesc_MultiUserMode = "Run for all users of this computer.";
    /// <summary>
    /// Launcher.Main sleeps 15000 ms when this switch is given, matching the 15 seconds in the
    /// description below, so the two must change together.
    /// </summary>
    public const string cmdParameter_DelayStart = "/delay";
    public const string cmdParameterDesc_DelayStart = "Wait 15 seconds before starting.";
    /// <summary>
    /// Appended after every argument when a rejected command line is echoed to the log, so the
    /// logged text always ends with a space: /a /b gives "/a /b ".
    /// </summary>
    public const string ArgumentSeparator = " ";
    /// <summary>
    /// {0} receives the StringBuilder of joined arguments.
    /// </summary>
    public const string InvalidCommandLine = "Invalid command line: {0}";
    public const string ModeNotSpecified = "No working mode given.";
    /// <summary>
    /// Base of the log file name: Launcher.Main appends AppContext.DateSuffix and places the result
    /// in the common data folder or the common settings folder.
    /// </summary>
    public const string LogFileNameTemplate = "DriveHost";
    public const string HostStarting = "Host is starting.";
    public const string ApplicationVersionInfo = "{0} version {1}";
    /// <summary>
    /// Combined with the data folder of the chosen mode to give DatabaseCacheSetting.dbFolderName,
    /// next to the log.
    /// </summary>
    public const string DbSettingFileName = "CacheDb";
    /// <summary>
    /// The single-user instance lock name is the machine name, this separator and the user SID. The
    /// multi-user name is the machine name plus the suffix below. On custom builds both get the
    /// build name and '_' in front.
    /// </summary>
    public const string MutexUserSeparator = "_";
    public const string MutexCommonSuffix = "_AllUsers";
    public const string HostAlreadyRunning = "Host is already running.";
    /// <summary>
    /// Passed to CloudAPISetting.Initialize as the first argument, together with the decrypted
    /// client value.
    /// </summary>
    public const string UserAgent = "TordaFen Drive";
    /// <summary>Encrypted value; left empty here.</summary>
    public const string AwsClientCrypted = "";
    public const string DriverNotInstalled = "Driver is not installed.";
    public const string DriverVersion = "Driver version: {0}";
    public const string DriverInstallFailed = "Driver status {0}, version {1}.";
    public const string LicenseCheckFailed = "License check failed: {0}";
    public const string LicenseWarning = "License warning.";
    public const string InitializationError = "Initialization failed.";
    /// <summary>
    /// {0} is filled with the exception object itself, so for an Exception its ToString text, stack
    /// trace included, goes into the message.
    /// </summary>
    public const string ExceptionOccuredFromTextToEventLog = "Unhandled exception: {0}";
    public const string ExceptionOccuredFromText = "Unhandled exception.";
    public const string Slash = "/";

    /// <summary>
    /// Registry path of the Windows profile list; each profile's subkey has a ProfileImagePath
    /// value, named by the next constant, that holds the profile folder.
    /// </summary>
    public const string LoggedInUsersSubKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
    public const string RegistryUserFolderName = "ProfileImagePath";
    /// <summary>
    /// From here on, templates take their values through {0} and {1} placeholders. When one is used
    /// with string.Format and gets fewer arguments than its highest placeholder, it throws a
    /// FormatException.
    /// </summary>
    public const string HostWaitForDriveSettingsMessage = "Log settings taken from {0}";
    public const string HostInitializeDefaultSettingsMessage = "Writing default product settings.";
    public const string HostInitializeDefaultSettingsResultMessage = "Working mode set to {0}";
    public const string HostRegistryKeyNotFoundMessage = "User profile list not found in the registry.";
    public const string HostRegistryReadKeyFailureMessage = "Unable to read registry key {0}";
    public const string HostUserFolderNotFoundRegistryMessage = "No profile folder for {0}";
    public const string HostUnknownWorkingModeExceptionMessage = "Unknown working mode: {0}";
    public const string HostUserFolderDoesNotExistMessage = "Folder does not exist: {0}";
    public const string HostLoadingSettingsMessage = "Loading settings from {0}";
    public const string HostSkipSomeSettingsMessage = "Skipping settings of version {0}";
    public const string HostVBSettingsDoesNotExist = "No MBS settings in {0}";
    public const string HostLoadingSettingsErrorMessage = "Unable to load settings from {0}";
    public const string HostEndpointErrorMessage = "Unable to read the gateway endpoint.";
    public const string HostEndpointRegistryErrorMessage = "Gateway endpoint not found in the registry.";
    public const string EndpointAdGatewayEndpointMessage = "Gateway endpoint: {0}";
    public const string HostFailToAddDestinationMessage = "No destinations for {0}";
    public const string MbsDestinationsNotFoundMessage = "MBS destinations not found.";
    public const string HostFailedToLicenseCheckMessage = "License check failed.";
    public const string HostMountingDisableMessage = "Mounting disabled for {0}";
    public const string HostMemoryManagerSettingsApplyMessage = "Memory settings taken from {0}";
    public const string HostQueueSettingsApplyMessage = "Queue settings taken from {0}";
    public const string HostObtainCertificateIgnoreListMessage = "Loading certificate ignore list {0}";
    public const string HostFailedCertInfoMessage = "Unable to load certificate ignore list: {0}";
    public const string HostActiveDirectoryConfigMessage = "Gateway settings in {0}";
    public const string HostActiveDirectoryCloudAccountIsNotDefinedMessage = "Gateway account is not set.";
    public const string HostMountWarning = "Unable to read drive settings in {0}";
    public const string HostMountDestinationDoesNotExisit = "Destination of drive {0} not found in {1}";
    /// <summary>
    /// Takes two values; {0} and {1} both describe the drive that was skipped.
    /// </summary>
    public const string HostSkipForActiveDirectoryMessage = "Drive {0} ({1}) skipped: not the gateway account.";
    public const string HostSkipReservedForActiveDirectoryMessage = "Drive {0} ({1}) skipped: reserved for the gateway.";
    public const string HostMappedDriveSkipMessage = "Drive {0} ({1}) is not mounted at startup.";
    public const string HostMountMessage = "Drives to mount: {0}";
    /// <summary>
    /// Three placeholders: the drive in {0} and {1}, and in {2} where it is mounted from.
    /// </summary>
    public const string HostMountMappedDrives = "Mounting drive {0} ({1}) from {2}";
    public const string HostFailToMountMessage = "Unable to mount drive {0} ({1})";
    public const string HostWithoutCertificateIgnoreListMessage = "No certificate ignore list.";
    public const string HostDefaultMemoryManagerSettingsApplyMessage = "Default memory settings applied.";
    public const string HostInitializedMessage = "Host is not initialized.";
    public const string HostSetUpBandwidthMessage = "Bandwidth settings taken from {0}";
    public const string HostBandWidthDisableMessage = "Bandwidth limit off for {0}";
    public const string HostCloseCloudDriveMessage = "Host is stopping.";
    public const string HostIncorrectServiceFolderMessage = "Unexpected folder path: {0}";

    public const string ActiveDirectoryAccountNotFoundMessage = "Gateway account not found.";
    public const string UnableToFindMbsDestinationForMappedDrive = "No MBS destination for drive {0}";
    public const string UnableFindAccount = "Account not found: {0}";
    public const string UnableOptimizeBucket = "Unable to read bucket from path {0}";
    public const string UnableToConvertSerialNumber = "Invalid serial number: {0}";
    /// <summary>
    /// .NET numeric format string for uppercase hexadecimal padded to eight digits, so 255 is
    /// written as 000000FF.
    /// </summary>
    public const string DefaultSerialNumberFormat = "X8";
    /// <summary>
    /// Placeholder {2} comes first in the text, so the third argument is printed before the first
    /// two; UnableToMountDrive uses the same order.
    /// </summary>
    public const string DirveHasBeenMounted = "Drive {2} of {0} ({1}) mounted.";
    public const string UnableToMountDrive = "Unable to mount drive {2} of {0} ({1}).";
    public const string UnknownAccount = "unknown account";
    /// <summary>
    /// Starts with a space so it can be appended directly after other text.
    /// </summary>
    public const string ApplicationErrorMessage = " Error: ";
    public const string UnmountingDrive = "Unmounting drive {0}";
    public const string DriveToUnmountDidNotFoundError = "Drive to unmount not found: {0}";
    public const string DriveUnmounted = "Drive {0} unmounted.";
    /// <summary>
    /// Ends with a space so further text can follow directly.
    /// </summary>
    public const string UnableUnmountDrive = "Unable to unmount drive {0}. ";
    public const string DriveObjectNotFoundOnStateChanged = "Status change from an unknown drive.";
    public const string DriveSettingsIdSatusChangedTo = "Drive {0} status: {1}";

    public const string OperationInfoCollectorHandleQueueNull = "Queue item is null.";
    /// <summary>
    /// Ends with ": " so a count concatenated by the caller follows directly; the other "total: "
    /// messages below work the same way.
    /// </summary>
    public const string OperationInfoCollectorAddOperation = "Operation added, total: ";
    public const string OperationInfoCollectorRemoveItemFail = "Unable to remove operation.";
    public const string OperationInfoCollectorRemoveOperation = "Operations removed, total: ";
    /// <summary>
    /// The percent sign follows {1}, so the value is passed without one: 40 prints as 40%.
    /// </summary>
    public const string OperationInfoCollectorRemoved = "Operation ended: {0}, {1}%";
    public const string OperationInfoCollectorCollectionStatusError = "Unable to update operation status.";
    public const string OperationInfoCollectorRemoveOperation2 = "Operation removed, total: ";
    public const string OperationInfoCollectorCollectionStatusError2 = "Unable to add operation.";
    public const string OperationInfoCollectorCancelCommandTypeError = "Operation {0} on {1} failed.";
    public const string OperationInfoCollectorCancelCommandTypeError2 = "Backup cannot be retried: {0}";

    public const string CreateSettingInfo = "Loading {0}";
    public const string CreateSettingInfo4 = "Proxy settings applied from {0}";
    public const string TryAccessEmptySettings = "Settings are not loaded.";

    /// <summary>
    /// Returns the same two-placeholder format on every call, with {0} before the colon and {1}
    /// after it.
    /// </summary>
    public static string MountExceptionShort()
    {
        return "Error {0}: {1}";
    }
}
