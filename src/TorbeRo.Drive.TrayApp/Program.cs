/*
 * Runs the tray application's startup and returns a process exit code. It hooks an AppDomain
 * unhandled-exception handler, records product name and version for tracking, and checks or
 * creates a Windows event log source. It then configures logging and, when the settings call for
 * it, resolves the Active Directory gateway and forces enterprise mode. Next it applies proxy
 * settings, loads client options and takes a per-user instance lock before running the message
 * loop with a TrayApplicationContext. Main returns Success only after the loop ends normally. The
 * static flags are shared with the exception handlers, which use them to decide whether to write
 * event log entries and show error forms.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Shared.Dialogs;

internal static class Program
{
    /// <summary>
    /// Event ID attached to every entry the unhandled-exception handler writes to the Windows event
    /// log.
    /// </summary>
    private const int EventId = 59076;
    /// <summary>
    /// Exit codes returned by Main; every early return and the outer catch use Failure.
    /// </summary>
    private const int Failure = 1;
    private const int Success = 0;
    /// <summary>
    /// Read once when the type initializes, so the source name is fixed before Main's first line
    /// runs.
    /// </summary>
    private static readonly string EventLogSource = AppContext.GetProductName();

    /// <summary>
    /// Assigned false before the gateway step; while false, both error paths show ErrorForm and
    /// ClientOptionsLoader.Load receives true as its third argument.
    /// </summary>
    static bool cancelStartupWizard;
    /// <summary>
    /// True only when the source check or creation succeeded; otherwise the unhandled-exception
    /// handler skips event log writes and startup logs a warning.
    /// </summary>
    private static bool doesEventLogExist;

    [STAThread]
    private static int Main(string[] arguments)
    {
        // Hooked before anything else so that failures in the tracking calls below, which sit
        // outside the try block, still reach the handler.
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ApplicationThreadExceptionHandler);
        ProductTracker.SetName(AppInfo.A());
        ProductTracker.SetVersion(Assembly.GetExecutingAssembly().GetName().Version);
        AnalyticsTracker.SetProductName(ProductTracker.GetName());
        AnalyticsTracker.SetProductVersion(ProductTracker.GetVersion());

        try
        {
            try
            {
                // Checking and creating event sources can throw SecurityException for a process
                // without sufficient rights; that case is recorded rather than ending startup.
                if (!EventLog.SourceExists(EventLogSource))
                {
                    // the event source does not exists should be created now
                    EventLog.CreateEventSource(EventLogSource, AppInfo.a());
                }
                doesEventLogExist = true;
            }
            catch (System.Security.SecurityException)
            {
                // Ignore
                doesEventLogExist = false;
            }

            LoginHelper.SetParentFormIcon(AppContext.GetIcon());
            LoginHelper.SetParentFormText(AppContext.GetProductName());
            LoginHelper.ParentFormDelegate = new LoginHelper.FormDelegate(Diagnostic.ShowDiagnostic);
            BaseDialog.SetDefaultBottomPanelTabIndex(15);

            // Initialize logger
            TordaFenLogger.InMemoryEventListSize = 200;
            // Normal is a provisional level; it is replaced by the configured client logging level
            // once proxy settings are applied.
            TordaFenLogger.LogFileName = AppContext.GetLogFileName();
            TordaFenLogger.LoggingLevel = LoggingLevel.Normal;

            Log.LogInfo((object)AppInfo.B());

            Log.LogInfoFormat(AppInfo.b(), AppContext.GetProductName(), FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            // The event log outcome is known earlier but is only logged here, once the logger has
            // a file and level.
            if (!doesEventLogExist) Log.LogWarnFormat(AppInfo.C(), new object[0]);

            cancelStartupWizard = false;

            #region AD Gateway
            // Active Directory gateway
            if (AppContext.GetSettings().ActiveDirectoryGateway)
            {
                // The endpoint is looked up only when none is configured, and the result is
                // written back into the settings so later reads find it there.
                if (string.IsNullOrEmpty(AppContext.GetSettings().ActiveDirectoryGatewayEndpoint))
                {
                    // Load endpoint information
                    string gateway;
                    // A thrown lookup error and a null result both end startup with Failure after
                    // logging and an error box; no instance lock exists yet, so nothing needs
                    // releasing.
                    try
                    {
                        gateway = ActiveDirectoryGatewayEndpointHelper.GetValue();
                    }
                    catch (Exception ex)
                    {
                        Log.LogErrorFormat(AppInfo.c(), new object[0]);
                        MessageBoxHelper.ShowError(string.Format(AppInfo.D(), ex.Message), AppInfo.d());
                        return Failure;
                    }

                    // Application exits if gateway information is missing
                    if (gateway == null)
                    {
                        Log.LogErrorFormat(AppInfo.E(), new object[0]);
                        MessageBoxHelper.ShowError(AppInfo.e(), AppInfo.d());
                        return Failure;
                    }

                    AppContext.GetSettings().ActiveDirectoryGatewayEndpoint = gateway;
                }

                Log.LogInfoFormat(AppInfo.F(), AppContext.GetSettings().ActiveDirectoryGatewayEndpoint);
                // Using the gateway forces enterprise mode twice: in the product config, saved to
                // disk only when it actually changes, and in the runtime common mode.
                if (AppContext.GetProductConfig().CommonMode != ProductCommonMode.Enterprise)
                {
                    AppContext.GetProductConfig().CommonMode = ProductCommonMode.Enterprise;
                    ProductConfig.Save(AppContext.GetProductConfig(), AppContext.GetProductFileName());
                }

                if (AppContext.GetCommonMode() != ProductCommonMode.Enterprise)
                {
                    AppContext.SetCommonMode(ProductCommonMode.Enterprise);
                }
            }
            #endregion

            // NetSettings wins; UserConfig is used only when NetSettings is null.
            var productConfig = AppContext.NetSettings ?? AppContext.UserConfig;
            productConfig.ProxySettings.Apply();
            TordaFenLogger.LoggingLevel = AppContext.GetClientOptions().Logging.Level;

            ClientOptionsLoader.Load(AppInfo.f(), TorbeRo.Client.Options.Settings.Decrypt(AppInfo.G()), !cancelStartupWizard, true);

            // The current user's SID ends the name, so each user gets a separate lock. With custom
            // branding, the brand name and an underscore are prepended, so branded and unbranded
            // builds also lock separately.
            var uniqueProcessIdName = (AppContext.IsCustomBranding() ? AppContext.GetBrandName() + '_' : string.Empty) + AppContext.GetProductId() + AppInfo.g() + CurrentUser.Sid;
            bool alreadyRunning;
            // Every return after this point, including the second-instance exit, passes through
            // the finally block that disposes the lock.
            var mutex = InstanceLock.Create(uniqueProcessIdName, out alreadyRunning, false);

            try
            {
                if (alreadyRunning)
                {
                    // only one instance is allowed
                    Log.LogWarn(AppInfo.H());
                    return Failure;
                }

                ServerCertificateValidator.GetInstance().SetEnabled(true);
                ServerCertificateValidator.IgnoreListProvider = LoadSslIgnoreList;

                // These calls must come before any window exists; the TrayApplicationContext
                // constructor below may create forms.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.ThreadException += Application_ThreadException;
                ApplicationContext applicationContext = new TrayApplicationContext();

                // The context constructor can abort startup through its Tag. Only a tag equal to
                // that one AppInfo value leads to Failure; any other tag is ignored.
                if (!String.IsNullOrEmpty(applicationContext.Tag as string))
                {
                    if ((string) applicationContext.Tag == AppInfo.h())
                    {
                        return Failure;
                    }
                }

                ClientOptionsLoader.SetTrayApplication(true);
                // Auth requests can arrive on any thread. The handler marshals them onto the
                // hidden form's UI thread with the synchronous Invoke, so the token is set on the
                // request before the subscriber returns.
                AuthRequestBroker.Subscribe(delegate(object sender, AuthRequestArgs args)
                {
                    Action<object, AuthRequestArgs> d = delegate(object requestSender, AuthRequestArgs request)
                    {
                        var form = new InteractiveAuthenticationForm {Icon = AppContext.GetIcon(), Text = AppContext.GetProductName(), ConsoleForm = ((TrayApplicationContext)applicationContext).HiddenForm};
                        request.SetAuthToken(form.GetAuthToken(request.ProviderType, request.UserName, request.WindowHandle));
                    };
                    if (((TrayApplicationContext)applicationContext).HiddenForm.InvokeRequired)
                        ((TrayApplicationContext)applicationContext).HiddenForm.Invoke(d, new object[] { sender, args });
                    else
                        d.Invoke(sender, args);
                });

                // Blocks until the context ends the message loop; the thread handler is detached
                // only afterwards.
                Application.Run(applicationContext);
                Application.ThreadException -= Application_ThreadException;

                return Success;
            }
            finally
            {
                if (mutex != null) mutex.Dispose();
            }
        }
        catch (Exception exception)
        {
            // Logging is wrapped because the logger may itself be what failed; an exception here
            // would otherwise escape Main.
            try
            {
                Log.LogError((object)AppInfo.I(), exception);
            }
            catch { } // Logging can fail

            if (!cancelStartupWizard) ErrorForm.Display(exception);
            return Failure;
        }
    }

    /// <summary>
    /// Thrown objects need not derive from Exception; that branch wraps their text in a new
    /// Exception for the error form. The empty catch keeps a failure while reporting from raising a
    /// new exception inside the handler.
    /// </summary>
    static void ApplicationThreadExceptionHandler(object sender, UnhandledExceptionEventArgs e)
    {
        try
        {
            if (e.ExceptionObject is Exception)
            {
                if (doesEventLogExist) System.Diagnostics.EventLog.WriteEntry(EventLogSource, string.Format(AppInfo.i(), e.ExceptionObject), EventLogEntryType.Error, EventId);
                Log.LogError((object) AppInfo.J(), (Exception) e.ExceptionObject);
                if (!cancelStartupWizard) ErrorForm.Display((Exception)e.ExceptionObject);
            }
            else
            {
                if (doesEventLogExist) System.Diagnostics.EventLog.WriteEntry(EventLogSource, string.Format(AppInfo.i(), e.ExceptionObject), EventLogEntryType.Error, EventId);
                Log.LogErrorFormat(AppInfo.i(), e.ExceptionObject);
                if (!cancelStartupWizard) ErrorForm.Display(new Exception(string.Format(AppInfo.j(), e.ExceptionObject)));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Attaching this handler routes UI-thread exceptions here, where they are only logged as
    /// fatal.
    /// </summary>
    static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        Log.LogFatal((object) AppInfo.K(), e.Exception);
    }

    /// <summary>
    /// Reads the ignore list from its options path each time the validator calls the provider.
    /// </summary>
    private static SslIgnoreList LoadSslIgnoreList()
    {
        return TorbeRo.Base.Options.Certificates.SslIgnoreListInOptions.Load(AppContext.GetSslIgnoreListPath());
    }
}
