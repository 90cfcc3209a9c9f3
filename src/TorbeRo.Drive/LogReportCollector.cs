/*
 * Supplies a ClientReleaseTracer with this product's license, branding and version details, and
 * with the files to bundle into a report. CreateReportFile writes a text summary of the
 * environment and license state into the log folder. CollectReportFiles gathers existing logs,
 * license and partner files, skipping any that are absent. Client and bandwidth logs are found by
 * a name pattern; some are copied to the temp folder under a prefix, and bandwidth logs are
 * converted to readable text on the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using TorbeRo.Base;
using TorbeRo.Drive.Options;
using Localization;

public class LogReportCollector : ClientReleaseTracer
{
	protected override string GetActivationKey()
	{
		return LicenseSettings.Instance.ActivateKey;
	}

	protected override ClientReleaseTracer.EnvironmentReportFileData CreateReportFile()
	{
		DirectoryInfo logFileDir = new FileInfo(TordaFenLogger.LogFileName).Directory;
		// The log folder may not exist yet; it is created with default security so the summary
		// file can be written into it.
		if (!logFileDir.Exists)
			logFileDir.Create(FolderSecurity.GetDefault());
		StringBuilder filePath = new StringBuilder(TordaFenLogger.GetEnvironmentInfo(false));
		string envReportFile = Path.Combine(logFileDir.FullName, StringTable.Entry327());

		filePath.AppendLine();
		filePath.AppendLine(StringTable.Entry328());
		filePath.AppendFormat(StringTable.Entry329(), LicenseManager<LicenseService>.GetProductCode());
		filePath.AppendLine();

		// Partner builds take precedence over the MBS edition check; only one of the three
		// branches contributes license details.
		if (AppContext.IsPartnerBuild())
		{
			filePath.AppendFormat(StringTable.Entry330(), AppContext.GetPartnerGuid());
			filePath.AppendLine();
			if (AppContext.GetPartnerApp() != null)
			{
				// An empty string is written when the partner app has no MbsSettings.
				filePath.AppendFormat(StringTable.Entry331(), AppContext.GetPartnerApp().MbsSettings != null ? AppContext.GetPartnerApp().MbsSettings.UserEmail : string.Empty);
				filePath.AppendLine();
				filePath.AppendFormat(StringTable.Entry332(), new object[0]);
			}
		}
		else if (LicenseManager<LicenseService>.IsMbsEdition())
		{
			filePath.AppendFormat(StringTable.Entry333(), LicenseSettings.Instance.UserEmail);
			filePath.AppendLine();
		}
		else
		{
			// For standard builds the license status picks the text; statuses without a case add
			// nothing.
			switch (((LicenseInfo)LicenseManager<LicenseService>.GetLicense()).GetStatus())
			{
				// Trial is the only status that also prints the remaining days.
				case LicenseStatus.Trial:
					filePath.AppendLine(StringTable.Entry334());
					filePath.AppendFormat(StringTable.Entry335(), LicenseManager<LicenseService>.GetLicense().GetRemainingDays());
					filePath.AppendLine();
					break;
				case LicenseStatus.Basic:
					filePath.AppendLine(StringTable.Entry337());
					filePath.AppendLine();
					break;
				case LicenseStatus.Pro:
					filePath.AppendLine(StringTable.Entry336());
					break;
				case LicenseStatus.Expired:
					filePath.AppendLine(StringTable.Entry338());
					break;
				case LicenseStatus.Unlicensed:
					filePath.AppendLine(StringTable.Entry339());
					break;
				default:
					break;
			}
		}

		FileUtils.WriteAllText(envReportFile, filePath.ToString());

		return new ClientReleaseTracer.EnvironmentReportFileData(envReportFile, null, false);
	}

	protected override IEnumerable<ClientReleaseTracer.EnvironmentReportFileData> CollectReportFiles()
	{
		List<ClientReleaseTracer.EnvironmentReportFileData> files = new List<ClientReleaseTracer.EnvironmentReportFileData>();

		// Each log is offered together with a sibling file whose name adds a string-table suffix;
		// AppLoadEnv drops whichever does not exist.
		AppLoadEnv(TordaFenLogger.LogFileName, files);
		AppLoadEnv(TordaFenLogger.LogFileName + StringTable.Entry340(), files);

		AppLoadEnv(AppContext.GetServiceLogFile(), files);
		AppLoadEnv(AppContext.GetServiceLogFile() + StringTable.Entry340(), files);

		// The throttling folder name is resolved once beside the client log and once beside the
		// service log.
		string throttlingFolder = Path.Combine(Path.GetDirectoryName(TordaFenLogger.LogFileName), AppContext.GetThrottlingLogFolderName());
		AppLoadEnv(throttlingFolder, files);
		AppLoadEnv(throttlingFolder + StringTable.Entry340(), files);

		throttlingFolder = Path.Combine(Path.GetDirectoryName(AppContext.GetServiceLogFile()), AppContext.GetThrottlingLogFolderName());
		AppLoadEnv(throttlingFolder, files);
		AppLoadEnv(throttlingFolder + StringTable.Entry340(), files);

		foreach (string fileName in Load(AppContext.GetClientLogFile(), null, false))
		{
			AppLoadEnv(fileName, files);
		}

		foreach (string fileName in Load(AppContext.GetClientArchiveLogFile(), StringTable.Entry341(), false))
		{
			AppLoadEnv(fileName, files);
		}

		// Bandwidth logs are converted to readable text; archive logs of both kinds get a
		// string-table prefix on their temp-folder copies.
		foreach (string fileName in Load(AppContext.GetBandwidthLogFile(), null, true))
		{
			AppLoadEnv(fileName, files);
		}

		foreach (string fileName in Load(AppContext.GetBandwidthArchiveLogFile(), StringTable.Entry341(), true))
		{
			AppLoadEnv(fileName, files);
		}

		AppLoadEnv(AppContext.GetLicenseFile(), files);
		AppLoadEnv(AppContext.GetCloudLicenseInfoFile(), files);
		AppLoadEnv(AppContext.GetMbsLicenseFile(), files);
		AppLoadEnv(AppContext.GetPartnerIdFile(), files);

		return files;
	}

	private void AppLoadEnv(string fileName, List<ClientReleaseTracer.EnvironmentReportFileData> collection)
	{
		// Paths that do not exist as files are skipped silently, so callers may pass optional or
		// missing paths.
		if (FileUtils.FileExists(fileName))
			collection.Add(new ClientReleaseTracer.EnvironmentReportFileData(fileName, null, false));
	}

	/// <summary>
	/// Finds the log files that belong to the given log file path
	/// </summary>
	/// <param name="filePath"></param>
	/// <param name="fixedTurnOverNameSuffix">Prefix for the names of the copied files</param>
	/// <param name="convert">Need to convert to readable format</param>
	/// <returns></returns>
	private static List<string> Load(string filePath, string fixedTurnOverNameSuffix = null, bool convert = false)
	{
		List<string> result = new List<string>();

		// The search pattern is the file's own name plus a string-table suffix, matched in the
		// file's directory.
		string fileName = Path.GetFileName(filePath) + StringTable.Entry342();
		string directoryName = Path.GetDirectoryName(filePath);

		// A path without a directory part, such as null or a root, yields an empty list, as does a
		// missing directory.
		if (directoryName == null)
			return result;

		var directory = new DirectoryInfo(directoryName);

		if (!directory.Exists)
			return result;

		FileSystemInfo[] fileInfos = directory.GetFileSystemInfos(fileName);

		foreach (var fileInfo in fileInfos)
		{
			// GetFileSystemInfos can return folders too; only real files are taken.
			if (File.Exists(fileInfo.FullName))
			{
				if (convert || !string.IsNullOrEmpty(fixedTurnOverNameSuffix))
				{
					StringBuilder sb = new StringBuilder();
					if (!string.IsNullOrEmpty(fixedTurnOverNameSuffix))
						sb.Append(fixedTurnOverNameSuffix);
					sb.Append(Path.GetFileName(fileInfo.FullName));
					// Example: prefix X and a match named a.log give a temp copy named Xa.log; an
					// existing temp file of that name is overwritten.
					string fileTo = Path.Combine(PathBuilder.GetTempDirectory(), sb.ToString());

					using (StreamReader sr = new StreamReader(fileInfo.FullName))
					{
						using (StreamWriter sw = new StreamWriter(fileTo))
						{
							string text = convert ? TextTransformer.Translate(sr.ReadToEnd(), null) : sr.ReadToEnd();
							sw.Write(text);
						}
					}
					result.Add(fileTo);
				}
				else
					result.Add(fileInfo.FullName);
			}
		}
		return result;
	}

	protected override string GetProductName()
	{
		return LicenseManager<LicenseService>.GetProductName();
	}

	protected override string GetProductCode()
	{
		return LicenseManager<LicenseService>.GetProductCode();
	}

	protected override bool HasLicense()
	{
		// Only partner builds report having a license here.
		return AppContext.IsPartnerBuild();
	}

	protected override Guid GetProductGuid()
	{
		// Throws if the partner GUID string is not a valid GUID.
		return new Guid(AppContext.GetPartnerGuid());
	}

	protected override string GetCompanyName()
	{
		return AppContext.GetCompanyName();
	}

	protected override Version GetAssemblyVersion()
	{
		return Assembly.GetExecutingAssembly().GetName().Version;
	}

	protected override string GetApplicationName()
	{
		return AppContext.GetApplicationName();
	}

	protected override string GetReportPrefix()
	{
		return AppContext.GetReportPrefix();
	}
}
