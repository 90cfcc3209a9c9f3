/*
 * Each entry is a static method that returns a fixed literal, so every call yields the same text
 * and there is no state or order of calls to respect. The log report collector uses the entries
 * from 327 onward: the name of the environment report file, the header and licence lines written
 * into it (some as composite format strings filled with AppendFormat), the suffix added to rotated
 * log paths, the prefix given to copied logs and the wildcard used to find a log's files. Entry
 * numbers have gaps and some texts repeat under different numbers.
 */
namespace Localization
{
    /// <summary>
    /// Fixed strings of the UI: control names and resource keys, switches of the console tool,
    /// file names, placeholder URLs and log text.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Callers reach each text by its number, so renumbering an entry or reusing a freed number
        /// silently changes what existing calls receive.
        /// </summary>
        public static string Entry0() { return "Image"; }
        public static string Entry1() { return "Name"; }
        public static string Entry2() { return "Description"; }
        public static string Entry3() { return "Settings"; }
        /// <summary>
        /// In Windows Forms resource files "$this" is the name under which a form's own properties
        /// are stored, so this text has to stay exactly as it is.
        /// </summary>
        public static string Entry14() { return "$this"; }
        public static string Entry16() { return "The configuration is not loaded."; }
        public static string Entry17() { return "Connecting to the backup service failed."; }
        /// <summary>
        /// Entry18 is a composite format string with one argument; formatting it with no argument
        /// throws FormatException.
        /// </summary>
        public static string Entry18() { return "Connection failed: {0}"; }
        public static string Entry19() { return "Connected to the backup service."; }
        public static string Entry20() { return "Storage accounts updated."; }
        public static string Entry21() { return "The storage accounts are up to date."; }
        /// <summary>
        /// Entries 22 to 43 are the names of controls, so changing one stops it matching the
        /// control it names.
        /// </summary>
        public static string Entry22() { return "btnTest"; }
        public static string Entry23() { return "lnkImport"; }
        public static string Entry24() { return "txtName"; }
        public static string Entry25() { return "lblName"; }
        public static string Entry26() { return "lnkProxySettings"; }
        public static string Entry27() { return "lnkTestCertificate"; }
        public static string Entry28() { return "chkUseSSL"; }
        public static string Entry29() { return "panelDisplayName"; }
        public static string Entry30() { return "pictureBox"; }
        public static string Entry31() { return "lblDescription"; }
        public static string Entry32() { return "pDestGroup"; }
        public static string Entry33() { return "txtPassword"; }
        public static string Entry34() { return "lblPassword"; }
        public static string Entry35() { return "ctrlServiceSpace"; }
        public static string Entry36() { return "colImage"; }
        public static string Entry37() { return "colName"; }
        public static string Entry38() { return "colDescription"; }
        public static string Entry39() { return "pEmail"; }
        public static string Entry40() { return "txtEmail"; }
        public static string Entry41() { return "lblEmail"; }
        public static string Entry42() { return "pHSpace"; }
        public static string Entry43() { return "updateLink"; }
        public static string Entry44() { return "MBSOptions"; }
        public static string Entry45() { return "Password:"; }
        public static string Entry46() { return "OpenStackModeOptions"; }
        public static string Entry47() { return "txtUserName"; }
        /// <summary>
        /// Entries 72 and 74 return the same text, as do 73 and 75; as separate methods each can
        /// change without affecting the other's callers.
        /// </summary>
        public static string Entry72() { return "btnCancel"; }
        public static string Entry73() { return "btnOK"; }
        public static string Entry74() { return "btnCancel"; }
        public static string Entry75() { return "btnOK"; }
        public static string Entry76() { return "bottomLine"; }
        public static string Entry77() { return "ButtonsPanel"; }
        public static string Entry78() { return "BrowseFolderMBS"; }
        public static string Entry116() { return "label"; }
        public static string Entry117() { return "comboBox"; }
        public static string Entry118() { return "checkBox"; }
        public static string Entry119() { return "S3EditFormAdvanced"; }
        public static string Entry120() { return "https://example.com/help/mfa"; }
        public static string Entry121() { return "noteControl"; }
        public static string Entry122() { return "linkLabel"; }
        public static string Entry123() { return "codeLabel"; }
        public static string Entry124() { return "codeTextBox"; }
        public static string Entry125() { return "SpecifyMFA"; }
        public static string Entry129() { return "PrimaryLabel"; }
        public static string Entry130() { return "SecondaryLabel"; }
        public static string Entry131() { return "HeaderImage"; }
        public static string Entry132() { return "FooterImage"; }
        public static string Entry133() { return "LeftImage"; }
        public static string Entry134() { return "RightImage"; }
        public static string Entry135() { return "TopImage"; }
        public static string Entry136() { return "BottomImage"; }
        public static string Entry137() { return "LargeImage"; }
        public static string Entry138() { return "AppIcon"; }
        public static string Entry139() { return "TrayIcon"; }
        public static string Entry140() { return "PreviewImage"; }
        public static string Entry141() { return "TitleText"; }
        public static string Entry142() { return "SubtitleText"; }
        public static string Entry143() { return "HelpText"; }
        public static string Entry144() { return "HintText"; }
        public static string Entry145() { return "ErrorText"; }
        public static string Entry146() { return "WarningText"; }
        public static string Entry147() { return "InfoText"; }
        public static string Entry148() { return "NoteText"; }
        public static string Entry149() { return "CaptionText"; }
        public static string Entry150() { return "TooltipText"; }
        public static string Entry151() { return "PlaceholderText"; }
        public static string Entry152() { return "PromptText"; }
        public static string Entry153() { return "OkText"; }
        public static string Entry154() { return "CancelText"; }
        public static string Entry155() { return "YesText"; }
        public static string Entry156() { return "NoText"; }
        public static string Entry157() { return "CloseText"; }
        public static string Entry158() { return "ApplyText"; }
        public static string Entry159() { return "ResetText"; }
        public static string Entry160() { return "SaveText"; }
        /// <summary>
        /// Entries 200, 201 and 342 all return "*"; only 342 is traced here, in the log file
        /// search.
        /// </summary>
        public static string Entry161() { return "IconStore"; }
        public static string Entry162() { return "chkIsActive"; }
        public static string Entry163() { return "Active mode"; }
        public static string Entry164() { return "chkKeepAlive"; }
        public static string Entry165() { return "Keep the connection alive"; }
        public static string Entry166() { return "chkUsePassive"; }
        public static string Entry167() { return "Passive mode"; }
        public static string Entry168() { return "txtServer"; }
        public static string Entry169() { return "lblServer"; }
        public static string Entry170() { return "Server:"; }
        public static string Entry171() { return "lblUserName"; }
        public static string Entry172() { return "User name:"; }
        public static string Entry173() { return "FtpOptions"; }
        public static string Entry194() { return "btnFindFolder"; }
        public static string Entry199() { return "Loading the diagnostic options."; }
        public static string Entry200() { return "*"; }
        public static string Entry201() { return "*"; }
        public static string Entry202() { return "line"; }
        public static string Entry203() { return "panel"; }
        public static string Entry204() { return "topPanel"; }
        public static string Entry205() { return "lnkLogFolder"; }
        public static string Entry206() { return "lblLogFolder"; }
        public static string Entry207() { return "txtLogFolder"; }
        public static string Entry208() { return "cmbLevel"; }
        public static string Entry209() { return "lblLevel"; }
        public static string Entry210() { return "folderBrowserDialog"; }
        public static string Entry211() { return "cbDebugCallback"; }
        public static string Entry212() { return "DiagnosticOptions"; }
        public static string Entry215() { return "chkUseLastModifiedFromMetadata"; }
        public static string Entry216() { return "Use the last modified time from metadata"; }
        public static string Entry217() { return "chkUseCompression"; }
        public static string Entry218() { return "Use compression"; }
        public static string Entry219() { return "Note:"; }
        public static string Entry220() { return "Microsoft Sans Serif"; }
        public static string Entry221() { return "noteControlHeader"; }
        public static string Entry222() { return "These options apply to new files only."; }
        public static string Entry223() { return "chkUseEncryption"; }
        public static string Entry224() { return "Use encryption"; }
        public static string Entry225() { return "noteControl1"; }
        public static string Entry226() { return "Keep the password: files cannot be read without it."; }
        public static string Entry227() { return "MappedDriveAdvancedOptionsDialog"; }
        public static string Entry228() { return "Advanced Options"; }
        public static string Entry296() { return "Stopping the service."; }
        public static string Entry297() { return "Stopping the service failed."; }
        public static string Entry298() { return "Starting the service failed."; }
        public static string Entry299() { return "Looking up the service failed."; }
        public static string Entry300() { return "Service executable: "; }
        /// <summary>
        /// The console switches here and in entries 320 to 324 and 326 carry their leading slash as
        /// part of the value.
        /// </summary>
        public static string Entry301() { return "/singleuser"; }
        public static string Entry302() { return "Starting the service process failed."; }
        public static string Entry303() { return "Driver installed; a restart is required."; }
        public static string Entry304() { return "Driver installed."; }
        public static string Entry305() { return "Driver installation failed with error {0}."; }
        public static string Entry306() { return "Driver installation failed."; }
        public static string Entry307() { return "Driver removed; a restart is required."; }
        public static string Entry308() { return "Driver removed."; }
        public static string Entry309() { return "Driver removal failed."; }
        public static string Entry310() { return "TorbeRo.Drive.Cmd.exe"; }
        /// <summary>
        /// "runas" is the shell verb that asks Windows to start a process elevated, as
        /// ProcessStartInfo.Verb.
        /// </summary>
        public static string Entry311() { return "runas"; }
        public static string Entry312() { return "Starting elevated: "; }
        /// <summary>
        /// Entry313 is a single space, so joining texts with it keeps them apart.
        /// </summary>
        public static string Entry313() { return " "; }
        public static string Entry314() { return "Elevation cancelled by the user: "; }
        public static string Entry315() { return "Elevated start failed: "; }
        public static string Entry316() { return "Elevated start failed."; }
        public static string Entry317() { return "Started elevated: "; }
        /// <summary>
        /// Takes three arguments: formatting it with "tool.exe", "/startservice" and 5 gives
        /// "tool.exe /startservice exited with code 5.".
        /// </summary>
        public static string Entry318() { return "{0} {1} exited with code {2}."; }
        public static string Entry319() { return "Not started: "; }
        public static string Entry320() { return "/mainwindow"; }
        public static string Entry321() { return "/installdiskdriver"; }
        public static string Entry322() { return "/removediskdriver"; }
        public static string Entry323() { return "/startservice"; }
        public static string Entry324() { return "/stopservice"; }
        /// <summary>
        /// Three arguments separated by single spaces, for example "a b c" from "a", "b" and "c".
        /// </summary>
        public static string Entry325() { return "{0} {1} {2}"; }
        public static string Entry326() { return "/windowhandle"; }
        /// <summary>
        /// The report builder combines this name with the folder of the client log, so the
        /// environment report is written beside that log.
        /// </summary>
        public static string Entry327() { return "EnvironmentReport.txt"; }
        /// <summary>
        /// Written with AppendLine after an empty line, so it starts a new section below the
        /// environment information; entry 329 follows with the product code as its argument.
        /// </summary>
        public static string Entry328() { return "Product information:"; }
        public static string Entry329() { return "Product code: {0}"; }
        public static string Entry330() { return "Partner id: {0}"; }
        public static string Entry331() { return "Partner email: {0}"; }
        /// <summary>
        /// Written through AppendFormat with an empty argument array, so the text must contain no
        /// braces: adding {0} would make that call throw FormatException.
        /// </summary>
        public static string Entry332() { return "Partner application: yes"; }
        public static string Entry333() { return "User email: {0}"; }
        /// <summary>
        /// Used only when the licence status is Trial; entry 335 follows with the remaining days,
        /// for example 12 gives "Trial days left: 12".
        /// </summary>
        public static string Entry334() { return "License: trial"; }
        public static string Entry335() { return "Trial days left: {0}"; }
        public static string Entry336() { return "License: pro"; }
        /// <summary>
        /// For Basic status this line is followed by an extra empty line, which the Pro, Expired
        /// and Unlicensed lines (336, 338, 339) do not get.
        /// </summary>
        public static string Entry337() { return "License: basic"; }
        public static string Entry338() { return "License: expired"; }
        public static string Entry339() { return "License: none"; }
        /// <summary>
        /// Appended to a full log path to reach its rotated copy, for example "service.log" becomes
        /// "service.log.1"; the same is done to the throttling log path.
        /// </summary>
        public static string Entry340() { return ".1"; }
        /// <summary>
        /// Put in front of the file name of each copy written to the temporary folder, so a found
        /// file "client.log.2" is copied as "archive_client.log.2".
        /// </summary>
        public static string Entry341() { return "archive_"; }
        /// <summary>
        /// Appended to a log's file name to form the search pattern, so "client.log" becomes
        /// "client.log*" and matches the log and files such as "client.log.1".
        /// </summary>
        public static string Entry342() { return "*"; }
        public static string Entry343() { return "Upload rule"; }
        /// <summary>
        /// Takes one argument, the drive to name in the message.
        /// </summary>
        public static string Entry344() { return "Removing drive {0} from the configuration."; }
        public static string Entry345() { return "Cannot open {0}."; }
        public static string Entry346() { return "Cannot open the link {0}."; }
        public static string Entry347() { return "TorbeRo.Drive.UI"; }
        /// <summary>
        /// Entries 349 to 351 follow this text in order with a value after each: 349 must come
        /// first because it opens the query with "?" and the others add "&amp;" parts; the table
        /// does not escape the values.
        /// </summary>
        public static string Entry348() { return "https://example.com/download"; }
        public static string Entry349() { return "?product="; }
        public static string Entry350() { return "&name="; }
        public static string Entry351() { return "&email="; }
        /// <summary>
        /// A fixed message with no argument, so it can be logged as is.
        /// </summary>
        public static string Entry352() { return "Update check failed."; }
    }
}
