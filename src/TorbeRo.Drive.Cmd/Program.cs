/*
 * Console entry point: configures tracking and logging, then applies proxy settings from whichever
 * stored account settings apply. It then passes any arguments to CommandDispatcher and returns its
 * exit code. Any exception that escapes these steps, including one from the dispatcher, is logged
 * and turned into exit code 1.
 */
using System;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using TorbeRo.Base;
using TorbeRo.Drive.Options;

class Program
{
    private const int ExitCodeError = 1;
    private const int ExitCodeSuccess = 0;

    #region Public static methods

    static int Main(string[] args)
    {
        try
        {
            ProductTracker.ProductName = TorbeRo.Drive.Cmd.Properties.Resources.ProductNameForAWS_tracking;
            ProductTracker.Version = Assembly.GetExecutingAssembly().GetName().Version;

            AnalyticsTracker.ProductName = TorbeRo.Drive.Cmd.Properties.Resources.ProductNameForAWS_tracking;
            AnalyticsTracker.Version = Assembly.GetExecutingAssembly().GetName().Version;
            
            // All logger settings are assigned before the first AppLog call below.
            TordaFenLogger.InMemoryEventListSize = 200;
            TordaFenLogger.LogFileName = LogFileLocator.GetLogFilePath();
            TordaFenLogger.LoggingLevel = LoggingLevel.Info;

            AppLog.Notice3(Messages.LogStart);


            AppLog.Notice2(Messages.ApplicationStartedFormat, AppContext.ProductName, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);

            // When the local data store exists, the product mode chooses between retail and
            // business proxy settings. Otherwise the first settings file found decides, with
            // retail checked before business. If neither case applies, no proxy settings are
            // applied.
            if (File.Exists(AppContext.LocalDataStoragePath))
            {
                if (AppContext.ProductCommonMode == ProductCommonMode.Retail && AppContext.RetailAccountSettings != null)
                {
                    AppContext.RetailAccountSettings.ProxySettings.Apply();
                }
                else if (AppContext.ProductCommonMode == ProductCommonMode.AwsBusiness && AppContext.BusinessAccountSettings != null)
                {
                    AppContext.BusinessAccountSettings.ProxySettings.Apply();
                }

            }
            else if (File.Exists(AppContext.RetailSettingsFilePath) && AppContext.RetailAccountSettings != null)
            {
                AppContext.RetailAccountSettings.ProxySettings.Apply();
            }
            else if (File.Exists(AppContext.BusinessSettingsFilePath) && AppContext.BusinessAccountSettings != null)
            {
                AppContext.BusinessAccountSettings.ProxySettings.Apply();
            }

            // With no arguments nothing is dispatched and the exit code is 0.
            if (args.Length > 0)
            {
                return CommandDispatcher.RunCommand(args);
            }

            return ExitCodeSuccess;
        }
        catch (Exception ex)
        {
            // Logging is wrapped so that a failure inside the logger cannot replace the error exit
            // code.
            try
            {
                AppLog.Error2(Messages.ErrorDuringAppStartup, ex);
            }
            catch { }
            return ExitCodeError;
        }

    }
    #endregion
}
