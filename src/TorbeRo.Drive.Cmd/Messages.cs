/// <summary>
/// Switch names, tokens, formats and messages of the console tool. Top-level switches start with
/// "/", options of a command with "-"; several names share one value.
/// </summary>
static class Messages
{
	#region Logging and startup
	/// <summary>
	/// Holds the application name as a plain literal, so renaming the assembly or namespace does
	/// not change it.
	/// </summary>
	public const string AppLogName = "TorbeRo.Drive.Cmd";
	public const string LogStart = "Starting.";
	/// <summary>
	/// Takes two arguments in order, for example ("Tool", "1.0") gives "Tool 1.0 started.".
	/// </summary>
	public const string ApplicationStartedFormat = "{0} {1} started.";
	public const string ErrorDuringAppStartup = "Error during startup.";
	/// <summary>
	/// Holds the prefix "Error: ", with a trailing space so that text appended directly to it stays
	/// readable.
	/// </summary>
	public const string Cmd_LogTimestamp = "Error: ";
	#endregion

	#region Top-level switches
	/// <summary>
	/// The embedded \n splits the result into two lines; passing "X" and Cmd_main_syntax_options
	/// gives "X command line." and then "Usage: TorbeRo.Drive.Cmd.exe &lt;switch&gt; [options]".
	/// </summary>
	public const string Cmd_main_syntax = "{0} command line.\nUsage: TorbeRo.Drive.Cmd.exe {1}";
	public const string Cmd_main_syntax_options = "<switch> [options]";
	public const string Cmd_main_help_desc = "Show this help.";
	/// <summary>
	/// Each switch that has an alias keeps both names as separate constants while sharing one
	/// description, so the two names must be changed together.
	/// </summary>
	public const string Cmd_option_install = "/installdiskdriver";
	public const string Cmd_option_install_alias = "/install";
	public const string Cmd_option_install_desc = "Install the disk driver.";
	public const string Cmd_option_uninstall = "/removediskdriver";
	public const string Cmd_option_uninstall_alias = "/uninstall";
	public const string Cmd_option_uninstall_desc = "Remove the disk driver.";
	public const string Cmd_option_status = "/checkdiskdriver";
	public const string Cmd_option_status_alias = "/status";
	public const string Cmd_option_status_desc = "Show the disk driver status and version.";
	public const string Cmd_option_silent = "/silent";
	public const string Cmd_option_silent_alias = "/quiet";
	public const string Cmd_option_silent_desc = "Ask no questions.";
	/// <summary>
	/// The three service switches have no alias, unlike install, uninstall, status and silent.
	/// </summary>
	public const string Cmd_option_start = "/startservice";
	public const string Cmd_option_start_desc = "Start the service.";
	public const string Cmd_option_stop = "/stopservice";
	public const string Cmd_option_stop_desc = "Stop the service.";
	public const string Cmd_option_restart = "/restartservice";
	public const string Cmd_option_restart_desc = "Restart the service.";
	public const string Cmd_option_window_handle = "/windowhandle";
	public const string Cmd_option_window_handle_desc = "Handle of the parent window.";
	public const string Cmd_option_gateway = "/gateway";
	/// <summary>
	/// Its text is identical to Cmd_gateway_help, but the two are separate constants, so editing
	/// one leaves the other unchanged.
	/// </summary>
	public const string Cmd_option_gateway_desc = "Set the product mode or the AD gateway.";
	public const string Cmd_option_proxy_settings = "/proxy";
	public const string Cmd_option_proxy_settings_desc = "Set the proxy.";
	public const string Cmd_option_add_account = "/addaccount";
	public const string Cmd_option_edit_account = "/editaccount";
	public const string Cmd_option_delete_account = "/deleteaccount";
	/// <summary>
	/// MappedDriveCommands2.GetSharedOption uses this value to describe the add-drive command, and
	/// EditMappedDriveCommand plays the same role for MatchesSharedOption.
	/// </summary>
	public const string AddMappedDriveCommand = "/adddrive";
	public const string EditMappedDriveCommand = "/editdrive";

	/// <summary>
	/// Values returned from methods are read at run time, whereas C# const strings are copied into
	/// each calling assembly when it is compiled; switches such as "/license" below therefore exist
	/// only in method form.
	/// </summary>
	public static string Bn() { return "/license"; }
	public static string BO() { return "Activate a license or start a trial."; }
	public static string Bo() { return "/licenseinfo"; }
	public static string BP() { return "Show the license state."; }
	public static string Bp() { return "/releaselicense"; }
	/// <summary>
	/// Holds a second name for the release switch, in the same style as the const aliases above.
	/// </summary>
	public static string Bq() { return "/release"; }
	public static string BQ() { return "Release the license on this computer."; }
	/// <summary>
	/// These four return the matching constants, so the method form and the const form can never
	/// disagree.
	/// </summary>
	public static string c() { return Cmd_option_add_account; }
	public static string D() { return Cmd_option_edit_account; }
	public static string be() { return AddMappedDriveCommand; }
	public static string bF() { return EditMappedDriveCommand; }
	/// <summary>
	/// "/removedrive" has no const counterpart, so it can be reached only through this method.
	/// </summary>
	public static string bf() { return "/removedrive"; }
	public static string bG() { return "Remove mapped drives."; }
	public static string bg() { return "/mount"; }
	public static string bH() { return "Mount mapped drives."; }
	public static string bh() { return "/unmount"; }
	public static string bI() { return "Unmount mapped drives."; }
	public static string bi() { return "/clearcache"; }
	public static string bJ() { return "Clear the cache of mapped drives."; }
	#endregion

	#region Help option
	/// <summary>
	/// The help names mix "/" and "-" prefixes, so help is recognised in both switch styles.
	/// </summary>
	public const string Cmd_option_Help = "/help";
	public const string Cmd_option_Help_2 = "/?";
	public const string Cmd_option_Help_3 = "-help";
	public const string Cmd_option_Help_4 = "-h";
	public const string Cmd_option_Help_5 = "-?";
	/// <summary>
	/// MappedDriveCommands2 registers ShowHelpParam together with all four aliases, so any of these
	/// five tokens makes its commands print help and return before any settings are read or
	/// written.
	/// </summary>
	public const string ShowHelpParam = Cmd_option_Help;
	public const string ShowHelpAlias1 = Cmd_option_Help_2;
	public const string ShowHelpAlias2 = Cmd_option_Help_3;
	public const string ShowHelpAlias3 = Cmd_option_Help_4;
	public const string ShowHelpAlias4 = Cmd_option_Help_5;
	/// <summary>
	/// These return the same five help names as the constants above, in the same order.
	/// </summary>
	public static string L() { return Cmd_option_Help; }
	public static string l() { return Cmd_option_Help_2; }
	public static string M() { return Cmd_option_Help_3; }
	public static string m() { return Cmd_option_Help_4; }
	public static string N() { return Cmd_option_Help_5; }
	#endregion

	#region Dispatcher results
	/// <summary>
	/// Status and version are separate one-placeholder lines, so each value is formatted on its
	/// own.
	/// </summary>
	public const string Cmd_DriverStatus = "Driver status: {0}";
	public const string Cmd_DriverVersion = "Driver version: {0}";
	/// <summary>
	/// {0} receives the command text, for example "/adddrive" gives "Command /adddrive is not
	/// supported in this mode.".
	/// </summary>
	public const string Cmd_CommandNotSupported = "Command {0} is not supported in this mode.";
	public const string Cmd_StartFailed = "Failed to start the service.";
	public const string Cmd_StopFailed = "Failed to stop the service.";
	public const string Cmd_RestartFailed = "Failed to restart the service.";
	public const string Cmd_ReleaseLicenseFailed = "Failed to release the license.";
	public const string Cmd_LicenseFailed = "License command failed.";
	public const string Cmd_LicenseInfoFailed = "Failed to show the license state.";
	public const string Cmd_GatewayFailed = "Gateway command failed.";
	public const string Cmd_AddAccountFailed = "Failed to add the account.";
	public const string Cmd_EditAccountFailed = "Failed to edit the account.";
	public const string Cmd_DeleteAccountFailed = "Failed to delete the account.";
	/// <summary>
	/// Each failure text is a complete sentence with no placeholder, so no error detail can be
	/// inserted into it.
	/// </summary>
	public const string Cmd_AddDriveFailed = "Failed to add the mapped drive.";
	public const string Cmd_EditDriveFailed = "Failed to edit the mapped drive.";
	public const string Cmd_RemoveDriveFailed = "Failed to remove the mapped drive.";
	public const string Cmd_MountFailed = "Failed to mount the drive.";
	public const string Cmd_UnmountFailed = "Failed to unmount the drive.";
	public const string Cmd_ProxyFailed = "Failed to set the proxy.";
	public const string Cmd_ClearCacheFailed = "Failed to clear the drive cache.";
	#endregion

	#region Caller option (CommandBase)
	/// <summary>
	/// The switch token here is "-caller", and its description refers to the calling program.
	/// </summary>
	public const string Cmd_option_version = "-caller";
	public const string Cmd_option_version_desc = "Name of the calling program.";
	public const string Cmd_option_version_value = "name";
	public const string Cmd_proname = "ui";
	#endregion

	#region License
	/// <summary>
	/// Its wording differs from BO's, so each place that prints one of these texts shows a slightly
	/// different sentence.
	/// </summary>
	public static string BR() { return "Activate a license or request a trial."; }
	/// <summary>
	/// Each license option has a long and a short form, for example "-email" and "-e".
	/// </summary>
	public static string Br() { return "-email"; }
	public static string Bs() { return "-e"; }
	public static string BS() { return "E-mail of the license owner."; }
	public static string BT() { return "-key"; }
	public static string BU() { return "-k"; }
	public static string Bt() { return "License key."; }
	public static string Bu() { return "-trial"; }
	public static string Bv() { return "-t"; }
	public static string BV() { return "Request a trial license."; }
	public static string BW() { return "-offline"; }
	public static string BX() { return "-o"; }
	/// <summary>
	/// {0} is the only placeholder and receives the recipient of the offline request.
	/// </summary>
	public static string Bw() { return "Make an offline activation request to send to {0}."; }
	public static string Bx() { return "-activationcode"; }
	public static string By() { return "-code"; }
	public static string BY() { return "Activation code received for an offline request."; }
	public static string BZ() { return "Show help for the license command."; }
	public static string Bz() { return "The product is already licensed."; }
	public static string bA() { return "License key is not specified."; }
	public static string ba() { return "E-mail is not specified."; }
	public static string bB() { return "License activation is not available."; }
	/// <summary>
	/// {0} receives the option whose value is missing, for example "-key" gives "Value of -key is
	/// not specified.".
	/// </summary>
	public static string bb() { return "Value of {0} is not specified."; }
	public static string bC() { return "License is activated."; }
	public static string bc() { return "Offline options need a license key and an e-mail."; }
	public static string bD() { return "A full license is already active."; }
	public static string bd() { return "A valid e-mail is required for a trial."; }
	public static string bE() { return "The product is not licensed."; }
	#endregion

	#region Accounts
	public const string Cmd_option_name = "-name";
	public const string Cmd_option_new_name = "-newname";
	public const string Cmd_option_storage_type = "-type";
	/// <summary>
	/// Holds the "|" character that also separates the alternatives in the value lists further
	/// down.
	/// </summary>
	public const string Cmd_list_separator = "|";
	public const string Cmd_option_access_key = "-accesskey";
	public const string Cmd_option_secret_key = "-secretkey";
	public const string Cmd_option_service_point = "-servicepoint";
	public const string Cmd_option_windows_integrate_auth = "-windowsauth";
	public const string Cmd_option_windows_integrate_auth_desc = "Use Windows authentication (S3 only, without keys).";
	public const string Cmd_option_use_absolute_path = "-absolutepath";
	public const string Cmd_option_use_absolute_path_desc = "Folder of a file system account.";
	public const string Cmd_option_account_type = "-accounttype";
	public const string Cmd_option_account_type_desc = "Account type (needed for SFTP).";
	/// <summary>
	/// Joins two account types with "|", giving a help string of the form "a|b".
	/// </summary>
	public const string Cmd_account_type_desc = "{0}|{1}";
	public const string Cmd_option_use_ssl = "-ssl";
	public const string Cmd_option_all = "all";
	public const string Cmd_option_none = "none";
	public const string Cmd_unknownStorageType = "Unknown storage type: {0}";
	public const string Cmd_WindowsAuthWithAccessKeys = "Windows authentication cannot be used with access keys.";
	public const string Cmd_InvalidWindowsAuth = "Windows authentication is supported for S3 only.";
	public const string Cmd_NoAbsolutePath = "Folder path is not specified.";
	public const string Cmd_NoAccountType = "Account type is not specified.";
	public const string Cmd_GeneratedAccountID = "Account ID: {0}";
	/// <summary>
	/// Holds "-password", the same token as Cmd_options_proxy_password; each command parses its own
	/// options, so the two do not clash.
	/// </summary>
	public static string aT() { return "-password"; }
	public static string k() { return Cmd_option_use_ssl; }
	#endregion

	#region Gateway and proxy
	public const string Cmd_gateway_help = "Set the product mode or the AD gateway.";
	public const string Cmd_gateway_help_desc = "Show help for the gateway command.";
	public const string Cmd_options_ad_disable = "-addisable";
	public const string Cmd_options_ad_disable_desc = "Turn the AD gateway off.";
	public const string Cmd_options_ad_enable = "-adenable";
	public const string Cmd_options_ad_enable_desc = "Turn the AD gateway on.";
	public const string Cmd_options_ad_endpoint = "-adendpoint";
	public const string Cmd_options_ad_endpoint_alias = "-endpoint";
	public const string Cmd_options_ad_endpoint_desc = "AD gateway endpoint.";
	public const string Cmd_mode_standard = "standard";
	public const string Cmd_mode_gateway = "gateway";
	public const string Cmd_mode_client = "client";
	public const string Cmd_option_mode = "-mode";
	public const string Cmd_option_mode_desc = "Product mode.";
	/// <summary>
	/// The concatenation of constants is itself a constant, fixed as "standard|gateway|client" at
	/// compile time, so adding a mode requires changing this line as well.
	/// </summary>
	public const string Cmd_option_mode_values = Cmd_mode_standard + "|" + Cmd_mode_gateway + "|" + Cmd_mode_client;
	public const string Cmd_ModeChanged = "Product mode is changed.";
	public const string Cmd_ModeChangedLog = "Product mode set to {0}";
	public const string Cmd_UnknownMode = "Unknown mode: {0}";
	public const string Cmd_SavingProductConfig = "Saving the product configuration.";
	/// <summary>
	/// The message states that an omitted endpoint keeps the one already set.
	/// </summary>
	public const string Cmd_NoAdEndpointWarning = "No AD gateway endpoint given; the old one is kept.";

	public const string Cmd_proxy_help = "Set the proxy.";
	public const string Cmd_proxy_help_desc = "Show help for the proxy command.";
	public const string Proxy_DoNotUse = "donotuse";
	public const string Proxy_UseDefault = "usedefault";
	public const string Proxy_UseSpecified = "usespecified";
	public const string Cmd_options_proxy = "-use";
	public const string Cmd_options_proxy_desc = "How to use the proxy.";
	/// <summary>
	/// Builds "donotuse|usedefault|usespecified" from the three tokens above, so the help text
	/// stays in step with them.
	/// </summary>
	public const string Cmd_options_proxy_default = Proxy_DoNotUse + "|" + Proxy_UseDefault + "|" + Proxy_UseSpecified;
	public const string Cmd_options_proxy_add = "-address";
	public const string Cmd_options_proxy_add_desc = "Proxy address.";
	public const string Cmd_options_proxy_port = "-port";
	public const string Cmd_options_proxy_port_desc = "Proxy port.";
	public const string Cmd_options_proxy_auth = "-auth";
	public const string Cmd_options_proxy_auth_desc = "Use proxy authentication.";
	/// <summary>
	/// This list is a literal rather than built from constants, unlike the mode and proxy lists.
	/// </summary>
	public const string Cmd_options_proxy_auth_default = "true|false";
	public const string Cmd_options_proxy_domain = "-domain";
	public const string Cmd_options_proxy_domain_desc = "Proxy user domain.";
	public const string Cmd_options_proxy_user = "-user";
	public const string Cmd_options_proxy_user_desc = "Proxy user name.";
	public const string Cmd_options_proxy_password = "-password";
	public const string Cmd_options_proxy_password_desc = "Proxy password.";
	public const string Cmd_ProxyUsedSetTo = "Proxy use set to {0}";
	public const string Cmd_ProxyAddressSetTo = "Proxy address set to {0}";
	public const string Cmd_ProxyPortSetTo = "Proxy port set to {0}";
	public const string Cmd_ProxyUseAuthSetTo = "Proxy authentication set to {0}";
	public const string Cmd_ProxyDomainSetTo = "Proxy domain set to {0}";
	public const string Cmd_ProxyUserSetTo = "Proxy user set to {0}";
	public const string Cmd_ProxyPasswordSet = "Proxy password is set.";
	#endregion

	#region Mapped drives
	/// <summary>
	/// MappedDriveCommands2 uses these names directly to build its add and edit parsers, so
	/// changing a value changes the switch that users must type.
	/// </summary>
	public const string DriveLetterParam = "-letter";
	public const string NewDriveLetterParam = "-newletter";
	public const string AccountParam = "-account";
	public const string AccountNameDescription = "Account name.";
	public const string DriveTypeParam = "-mounttype";
	/// <summary>
	/// Formatted with DriveTypeLocal and DriveTypeNetwork, it gives the help text "local|network".
	/// </summary>
	public const string DriveTypeDetailsFormat = "{0}|{1}";
	/// <summary>
	/// The drive commands compare the given value only against this token, using case-sensitive
	/// ordinal string inequality, so "local" gives a local drive while "Local", "network" or "xyz"
	/// all mount the drive as a network share.
	/// </summary>
	public const string DriveTypeLocal = "local";
	public const string DriveTypeNetwork = "network";
	public const string VolumeLabelParam = "-label";
	public const string MountAtStartupParam = "-startup";
	public const string ReadOnlyParam = "-readonly";
	public const string AddMappedDriveShowHelpDescription = "Show help for this command.";
	/// <summary>
	/// Edit reuses the add help text, so both commands show the same sentence.
	/// </summary>
	public const string EditMappedDriveShowHelpDescription = AddMappedDriveShowHelpDescription;
	public const string PleaseSpecifyDriveLetter = "Drive letter is not specified.";
	/// <summary>
	/// Thrown for both the current and the new letter whenever the root directory of that letter
	/// already exists.
	/// </summary>
	public const string SystemDriveIsNotAllowed = "This drive letter is in use.";
	public const string PleaseSpecifyAccountName = "Account name is not specified.";
	/// <summary>
	/// The edit command passes the letter upper-cased, so "-letter q" reports "Mapped drive Q does
	/// not exist.".
	/// </summary>
	public const string DriveNotExistFormat = "Mapped drive {0} does not exist.";
	public const string MappedDriveAddedFormat = "Mapped drive {0} is added.";
	public const string MappedDriveIdFormat = "Mapped drive ID: {0}";
	public const string MappedDriveSettingsChangedFormat = "Mapped drive {0} is changed.";
	/// <summary>
	/// Thrown by the edit command when the computed destination path is null or empty, before the
	/// settings are saved.
	/// </summary>
	public const string FailedToWriteSettings = "Failed to write the settings.";
	/// <summary>
	/// The Guid format "N" gives 32 hex digits with no hyphens; the edit command keeps the first 8
	/// and upper-cases them, for example giving "9C41E07B", so the result never contains a hyphen.
	/// </summary>
	public const string SerialFormat = "N";

	/// <summary>
	/// Like the wrappers above, these return the mapped-drive constants so the method and const
	/// forms stay identical.
	/// </summary>
	public static string E() { return DriveLetterParam; }
	public static string bW() { return NewDriveLetterParam; }
	public static string bj() { return AccountParam; }
	public static string bK() { return AccountNameDescription; }
	/// <summary>
	/// "-path" and its description have no const counterpart.
	/// </summary>
	public static string bk() { return "-path"; }
	public static string bL() { return "Path in the storage."; }
	public static string I() { return DriveTypeParam; }
	public static string K() { return DriveTypeDetailsFormat; }
	public static string bl() { return DriveTypeLocal; }
	public static string bM() { return DriveTypeNetwork; }
	public static string bm() { return VolumeLabelParam; }
	public static string bN() { return MountAtStartupParam; }
	public static string bn() { return ReadOnlyParam; }
	/// <summary>
	/// The four storage options below are literals with no const counterpart.
	/// </summary>
	public static string bO() { return "-rrs"; }
	public static string bo() { return "Use Reduced Redundancy Storage (S3)."; }
	public static string bP() { return "-ia"; }
	public static string bp() { return "Use the Infrequent Access storage class (S3)."; }
	public static string bQ() { return "-sse"; }
	public static string bq() { return "Use server-side encryption (S3)."; }
	public static string bR() { return "-accelerate"; }
	public static string br() { return "Use S3 Transfer Acceleration."; }
	public static string bS() { return AddMappedDriveShowHelpDescription; }
	public static string bs() { return PleaseSpecifyDriveLetter; }
	public static string bT() { return SystemDriveIsNotAllowed; }
	public static string bt() { return PleaseSpecifyAccountName; }
	public static string bU() { return "Path is not specified."; }
	/// <summary>
	/// The message states that the "-rrs" and "-ia" options cannot both be on.
	/// </summary>
	public static string bu() { return "RRS and IA cannot both be on."; }
	public static string bV() { return MappedDriveAddedFormat; }
	public static string bv() { return MappedDriveIdFormat; }
	public static string bw() { return DriveNotExistFormat; }
	public static string bx() { return MappedDriveSettingsChangedFormat; }
	public static string bX() { return SerialFormat; }
	/// <summary>
	/// R returns a single colon, and r returns a single backslash, because "\\" is an escaped
	/// backslash in a C# string literal.
	/// </summary>
	public static string R() { return ":"; }
	public static string r() { return "\\"; }
	public static string bY() { return "Mount timed out."; }
	public static string by() { return "The drive is not mounted."; }
	public static string bZ() { return "Drive {0} is mounted."; }
	public static string bz() { return "Unmount timed out."; }
	public static string CA() { return "The drive is not unmounted."; }
	public static string Ca() { return "Drive {0} is unmounted."; }
	public static string CB() { return "The drive could not be unmounted."; }
	public static string Cb() { return "No cache file for drive {0}."; }
	/// <summary>
	/// {0} is followed by a dot, then {1} formatted as fourteen digits of year, month, day, 24-hour
	/// hour, minute and second, then ".bak"; for {0} = "cache" the result has the form
	/// "cache.&lt;14 digits&gt;.bak", so same-day names sort in time order.
	/// </summary>
	public static string CC() { return "{0}.{1:yyyyMMddHHmmss}.bak"; }
	public static string Cc() { return "Cache of drive {0} is moved to {1}."; }
	/// <summary>
	/// Holds a run of ten hyphens with no placeholder.
	/// </summary>
	public static string CD() { return "----------"; }
	public static string Cd() { return "Drive {0}: cache is cleared."; }
	#endregion

	#region Drive cache lookup (SettingsLookup)
	/// <summary>
	/// {0} receives the serial number text that could not be parsed.
	/// </summary>
	public const string FailedToParseSerialNumber = "Failed to parse serial number {0}";
	/// <summary>
	/// Joins two values with a hyphen, for example ("A", "B") gives "A-B".
	/// </summary>
	public const string DeviceIdSerialFormat = "{0}-{1}";
	/// <summary>
	/// Holds a single backslash, the same character as r(), and DeviceHash2 holds the extension
	/// ".db" with its leading dot.
	/// </summary>
	public const string DeviceHash = "\\";
	public const string DeviceHash2 = ".db";
	#endregion
}
