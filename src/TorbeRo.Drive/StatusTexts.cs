/// <summary>
/// Maps driver, drive, account type, logging level and remote operation values to localized UI
/// strings, with a fallback text for values that are not listed.
/// </summary>
public class StatusTexts
{
	public static string GetDriverStatusText(TorbeRo.CbfsInterface.Cbfs.DriverStatus status)
	{
		switch (status)
		{
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsContinuePending:
				return TorbeRo.Drive.UI.Properties.Resources.strContinuePending;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsNotInstalled:
				return TorbeRo.Drive.UI.Properties.Resources.strNotInstalled;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsPaused:
				return TorbeRo.Drive.UI.Properties.Resources.strPaused;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsPausePending:
				return TorbeRo.Drive.UI.Properties.Resources.strPausePending;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsRunning:
				return TorbeRo.Drive.UI.Properties.Resources.strRunning;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsStartPending:
				return TorbeRo.Drive.UI.Properties.Resources.strStartPending;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsStopped:
				return TorbeRo.Drive.UI.Properties.Resources.strStopped;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsStopPending:
				return TorbeRo.Drive.UI.Properties.Resources.strStopPending;
			case TorbeRo.CbfsInterface.Cbfs.DriverStatus.dsUnknown:
				return TorbeRo.Drive.UI.Properties.Resources.strUnknown;
			// Unlisted driver statuses give an empty string rather than the unknown text.
			default:
				return string.Empty;
		}
	}

	public static string GetAccountTypeText(TorbeRo.Client.Options.AccountType accountType)
	{
		switch (accountType)
		{
			case TorbeRo.Client.Options.AccountType.UK:
				return TorbeRo.Drive.UI.Properties.Resources.strUKbased;
			case TorbeRo.Client.Options.AccountType.US:
				return TorbeRo.Drive.UI.Properties.Resources.strUSbased;
			// Any account type other than UK or US shows the unknown text.
			default:
				return TorbeRo.Drive.UI.Properties.Resources.strUnknown;
		}
	}

	public static string GetLoggingLevelText(TorbeRo.Base.LoggingLevel loggingLevel)
	{
		switch (loggingLevel)
		{
			case TorbeRo.Base.LoggingLevel.Debug:
				return TorbeRo.Drive.UI.Properties.Resources.strHighLevel;
			case TorbeRo.Base.LoggingLevel.Critical:
				return TorbeRo.Drive.UI.Properties.Resources.strDebugLevel;
			case TorbeRo.Base.LoggingLevel.Error:
			// Error, Warning and Info share the low-level text, as does any level that is not
			// listed.
			case TorbeRo.Base.LoggingLevel.Warning:
			case TorbeRo.Base.LoggingLevel.Info:
				return TorbeRo.Drive.UI.Properties.Resources.strLowLevel;

			case TorbeRo.Base.LoggingLevel.None:
				return TorbeRo.Drive.UI.Properties.Resources.strNoLog;
			default:
				return TorbeRo.Drive.UI.Properties.Resources.strLowLevel;
		}
	}

	public static string GetDriveStatusText(TorbeRo.CbfsInterface.Cbfs.DriveStatus status)
	{
		switch (status)
		{
			case TorbeRo.CbfsInterface.Cbfs.DriveStatus.dsMounted:
				return TorbeRo.Drive.UI.Properties.Resources.strMounted;
			case TorbeRo.CbfsInterface.Cbfs.DriveStatus.dsMounting:
				return TorbeRo.Drive.UI.Properties.Resources.strMounting;
			case TorbeRo.CbfsInterface.Cbfs.DriveStatus.dsUnmounting:
				return TorbeRo.Drive.UI.Properties.Resources.strUnmounting;
			// Every status besides the three listed, including any unknown value, reads as not
			// mounted.
			default:
				return TorbeRo.Drive.UI.Properties.Resources.strNotMounted;
		}
	}

	public static string GetOperationTypeText(TorbeRo.Drive.Remote.OperationType opType)
	{
		switch (opType)
		{
			case TorbeRo.Drive.Remote.OperationType.OperationTypeList:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationList;
			case TorbeRo.Drive.Remote.OperationType.OperationTypeGetInfo:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationGetInfo;
			case TorbeRo.Drive.Remote.OperationType.OperationDelete:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationDelete;
			case TorbeRo.Drive.Remote.OperationType.OperationUpload:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationUpload;
			case TorbeRo.Drive.Remote.OperationType.OperationDownload:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationDownload;
			case TorbeRo.Drive.Remote.OperationType.OperationCopy:
				return TorbeRo.Drive.UI.Properties.Resources.strOperationMove;
			// Operations without a case show the not-available text.
			default:
				return TorbeRo.Drive.UI.Properties.Resources.strNA;
		}
	}
}
