/*
 * Runs the drive host as a console process. Main first logs to a start-up folder, parses the
 * /singleuser, /multiuser and optional /delay switches, then moves logging and the cache database
 * to the folder of the chosen mode. It then takes a named instance lock, sets cloud client
 * options, requires the CBFS driver to report Installed, creates a session client (single-user) or
 * session host (multi-user), checks the license except on custom builds, and starts it. Each
 * checked failure logs and returns exit code 1, and a started host returns 0; MyHandler,
 * registered first, logs exceptions that no catch block handles.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using TorbeRo.Base;
using TorbeRo.CbfsInterface;
using TorbeRo.Client;
using TorbeRo.Client.Options;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Host.Properties;
using TorbeRo.Drive.Options;
using Cbfs = TorbeRo.CbfsInterface.Cbfs;

internal class Launcher
{
    private const int ExitCodeFailure = 1;
    private const int ExitCodeSuccess = 0;

    /// <summary>
    /// Used only by the event log writes in MyHandler, which run only while
    /// enableUnhandledEvevntLogging is true; it is false here, so unhandled exceptions go to AppLog
    /// alone.
    /// </summary>
    static readonly int eventLogId = 59077;
    static readonly string sourceName = AppContext.ApplicationSystemName;
    static readonly bool enableUnhandledEvevntLogging = false;

    /// <summary>
    /// Set by Main to true for /singleuser and false for /multiuser. It picks the per-user or
    /// all-users lock name and whether a session client or host is created; the true default only
    /// matters before parsing.
    /// </summary>
    public static bool IsLocalSystem = true;

    /// <summary>
    /// commandLine may be null, in which case only the header is printed.
    /// </summary>
    static void DisplayHelpMessage(CheckList commandLine)
    {
        Console.Write(Messages.HelpHeader);
        if (commandLine != null)
        {
            Console.Write(commandLine.GetUsage());
        }
    }

    static int Main(string[] args)
    {
        // Registered before anything else so exceptions thrown during setup, including those
        // outside the try block below, still reach the log.
        AppDomain.CurrentDomain.UnhandledException += MyHandler;
        ProductTracker.SendRequest(Resources.ProductNameForAWS_tracking);
        ProductTracker.SendProductVersion(Assembly.GetExecutingAssembly().GetName().Version);

        AnalyticsTracker.SendRequest(Resources.ProductNameForAWS_tracking);
        AnalyticsTracker.SendProductVersion(Assembly.GetExecutingAssembly().GetName().Version);
        // First data folder, used for the log until the mode is known.
        string commonAppDataPath = AppContext.CommonDataFolder;

        SecurityIdentifier systemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
        string currentSid = CurrentUser.Sid;

        // When the process runs as LocalSystem, the settings folder is used instead and is created
        // with, or reset to, the default directory security before any log file goes there.
        if (currentSid == systemSid.Value)
        {
            commonAppDataPath = AppContext.CommonSettingsFolder;

            if (Directory.Exists(commonAppDataPath))
            {
                Directory.SetAccessControl(commonAppDataPath, DirectoryAccess.GetDefaultDirectorySecurity());
            }
            else
            {
                Directory.CreateDirectory(commonAppDataPath, DirectoryAccess.GetDefaultDirectorySecurity());
            }
        }

        // Log path before parsing, the folder plus DriveHost and the date suffix, so command-line
        // errors are logged as well.
        string logFileName = Path.Combine(commonAppDataPath, Messages.LogFileNameTemplate + AppContext.DateSuffix);

        // Default log settings.
        TordaFenLogger.InMemoryEventListSize = 200;
        TordaFenLogger.LogFileName = logFileName;
        // Warning is the starting level; RemoteServer.MountDrive can change it later from the
        // drive settings.
        TordaFenLogger.LoggingLevel = LoggingLevel.Warning;

        //
        // Parse command line.
        //
        CheckList commandLine = new CheckList();

        // Run in single user mode command.
        Check singleUserMode = new Check(
                Messages.cmdParameter_SingleUserMode,
                Messages.cmdParameterDesc_SingleUserMode);
        commandLine.Add(singleUserMode);

        // Run in multi user mode command.
        Check multiUserMode = new Check(Messages.cmdParameter_MultiUserMode,
            Messages.cmdParameterDesc_MultiUserMode);
        commandLine.Add(multiUserMode);

        // Delay the start of the application.
        Check delayStart = new Check(
                Messages.cmdParameter_DelayStart,
                Messages.cmdParameterDesc_DelayStart,
                true);
        // The mode switches are validated explicitly below, which rejects both at once or neither.
        delayStart.Needed = false;
        commandLine.Add(delayStart);

        // Parse command line parameters.
        commandLine.Parse(args);
        // && binds tighter than ||, so this rejects any parse error or both mode switches
        // together; for example "/singleuser /multiuser" ends here with exit code 1.
        if (commandLine.ErrorCount > 0 || multiUserMode.Exists && singleUserMode.Exists)
        {
            // Rebuilds the raw command line for the log, each argument followed by a space.
            StringBuilder arguments = new StringBuilder();
            foreach (string arg in args)
            {
                arguments.Append(arg);
                arguments.Append(Messages.ArgumentSeparator);
            }
            AppLog.WriteError(Messages.InvalidCommandLine, arguments);
            DisplayHelpMessage(commandLine);
            return ExitCodeFailure;
        }

        if (delayStart.Exists)
        {
            // 15000 ms is the 15 seconds of the /delay help text; it runs after validation, so a
            // bad command line fails at once.
            Thread.Sleep(15000);
        }

        // Exactly one mode applies from here: single-user uses the common data folder, multi-user
        // the common settings folder, and with neither switch the process logs and exits with 1.
        if (singleUserMode.Exists)
        {
            IsLocalSystem = true;
            commonAppDataPath = AppContext.CommonDataFolder;
        }
        else if (multiUserMode.Exists)
        {
            IsLocalSystem = false;
            commonAppDataPath = AppContext.CommonSettingsFolder;
        }
        else
        {
            AppLog.WriteError(Messages.ModeNotSpecified);
            DisplayHelpMessage(commandLine);
            return ExitCodeFailure;
        }

        // Only the multi-user folder is created or has its security reset here; the single-user
        // folder is used as it is.
        if (multiUserMode.Exists)
        {
            if (Directory.Exists(commonAppDataPath))
            {
                Directory.SetAccessControl(commonAppDataPath, DirectoryAccess.GetDefaultDirectorySecurity());
            }
            else
            {
                Directory.CreateDirectory(commonAppDataPath, DirectoryAccess.GetDefaultDirectorySecurity());
            }
        }

        // Logging moves to the folder of the chosen mode; earlier entries stay in the file chosen
        // at start-up, which is the same file when both folders match.
        logFileName = Path.Combine(commonAppDataPath, Messages.LogFileNameTemplate + AppContext.DateSuffix);

        TordaFenLogger.LogFileName = logFileName;

        AppLog.WriteInfo((object)Messages.HostStarting);
        AppLog.WriteInfo(Messages.ApplicationVersionInfo, AppContext.ApplicationSystemName,
                         FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
        // The cache database folder goes in the same mode folder as the log.
        DatabaseCacheSetting.dbFolderName = Path.Combine(commonAppDataPath, Messages.DbSettingFileName);

        try
        {
            // Lock names for machine PC1 on a normal build: single-user "PC1_" plus the user SID,
            // multi-user "PC1_AllUsers". A custom build adds its build name and '_' in front, so
            // different builds use different locks.
            string mutexName = AppContext.IsCustomBuild ? AppContext.BuildName + '_' : string.Empty;
            if (IsLocalSystem)
            {
                mutexName = mutexName + AppContext.MachineName + Messages.MutexUserSeparator + CurrentUser.Sid;
            }
            else
            {
                mutexName = mutexName + AppContext.MachineName + Messages.MutexCommonSuffix;
            }

            bool alreadyRunning;
            // The lock is held through the rest of setup and released when the using block exits
            // by any return or exception; a second process with the same name gets alreadyRunning
            // and exits with 1.
            using (InstanceLock.Create(mutexName, out alreadyRunning, true))
            {
                if (alreadyRunning)
                {
                    AppLog.WriteWarn(Messages.HostAlreadyRunning);
                    return ExitCodeFailure;
                }

                // Client options are set before CloudAPISetting.Initialize and before any drive is
                // created: parallel upload, 7 retry attempts with a wait value of 1000 between
                // them, and federated credentials.
                CloudClient.Instance.CacheContainer.AdvancedOptions.UseParallelUpload = true;
                CloudClient.Instance.CacheContainer.GeneralOptions.TimeBetweenRetryAttempts = 1000;
                CloudClient.Instance.CacheContainer.GeneralOptions.RetryAttempts = 7;
                CloudClient.Instance.CacheContainer.AdvancedOptions.UseFederatedUserCredentialsForSG = true;

                RuntimeConfig.Instance.UseNetFramework45 = true;
                // The client value is decrypted at run time and passed together with the user
                // agent.
                CloudAPISetting.Initialize(Messages.UserAgent, Settings.Decrypt(Messages.AwsClientCrypted), false, false);
                CloudClient.Instance.CacheContainer.AdvancedOptions.ThreadCount = QueueSettings.DefaultThreadCount;
                // Raises the thread pool minimums to 50 worker and 30 I/O completion threads, so
                // bursts of work get threads without waiting for the pool to add them gradually.
                ThreadPool.SetMinThreads(50, 30);

                // Check CBFS Connect driver version and install the driver if needed.
                Version driverVersion;
                // Only Installed lets start-up continue; NotInstalled and every other status log
                // and return 1, the others with both status and version.
                Cbfs.DriverStatus driverStatus = DriverInstaller.EnableUserModeDriver(AppContext.InstallationFolder, out driverVersion);

                switch (driverStatus)
                {
                    case Cbfs.DriverStatus.NotInstalled:
                        {
                            AppLog.WriteError(Messages.DriverNotInstalled);
                            return ExitCodeFailure;
                        }
                    case Cbfs.DriverStatus.Installed:
                        {
                            AppLog.WriteInfo(Messages.DriverVersion, driverVersion);
                            break;
                        }
                    default:
                        {
                            AppLog.WriteWarn(Messages.DriverInstallFailed, driverStatus, driverVersion);
                            return ExitCodeFailure;
                        }
                }

                // Create and start remote object.
                Driver.Initialize(AppContext.InstallationFolder);

                RemoteSessionHost driveHost;
                // IsLocalSystem true, meaning /singleuser, creates a session client; multi-user
                // creates a session host.
                if (IsLocalSystem)
                {
                    driveHost = RemoteSessionHost.CreateClient();
                }
                else
                {
                    driveHost = RemoteSessionHost.CreateHost();
                }

                string message;
                bool showWarning;
                // Custom builds skip the license check. On failure the message is logged, plus a
                // warning when the license code asks for one, and the host is never started.
                if (!AppContext.IsCustomBuild && !LicenseManager<LicenseService>.CheckLicense(out message, out showWarning))
                {
                    AppLog.WriteError(Messages.LicenseCheckFailed, message);
                    if (showWarning)
                    {
                        AppLog.WriteWarn((object)Messages.LicenseWarning);
                    }
                    return ExitCodeFailure;
                }

                // Reached only after the lock, driver and license checks pass; the instance lock
                // is released once Start returns.
                driveHost.Start();
                return ExitCodeSuccess;
            }
        }
        catch (Exception ex)
        {
            // Any exception from building the lock name to starting the host ends here with exit
            // code 1.
            AppLog.WriteError((object)Messages.InitializationError, ex);
            return ExitCodeFailure;
        }
    }

    /// <summary>
    /// An Exception is logged as an object; any other thrown object goes through the format string.
    /// The empty catch keeps a logging failure from throwing inside the handler.
    /// </summary>
    static void MyHandler(object sender, UnhandledExceptionEventArgs args)
    {
        try
        {
            if (args.ExceptionObject is Exception)
            {
                if (enableUnhandledEvevntLogging)
                    EventLog.WriteEntry(sourceName, String.Format(Messages.ExceptionOccuredFromTextToEventLog, args.ExceptionObject), EventLogEntryType.Error, eventLogId);
                AppLog.WriteError((object)Messages.ExceptionOccuredFromText, (Exception)args.ExceptionObject);
            }
            else
            {
                if (enableUnhandledEvevntLogging)
                    EventLog.WriteEntry(sourceName, String.Format(Messages.ExceptionOccuredFromTextToEventLog, args.ExceptionObject), EventLogEntryType.Error, eventLogId);
                AppLog.WriteError(Messages.ExceptionOccuredFromTextToEventLog, args.ExceptionObject);
            }
        }
        catch { }
    }
}
