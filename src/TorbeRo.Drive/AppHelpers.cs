/*
 * Helpers for the desktop UI. They convert a bitmap to grayscale, open links on background
 * threads, and build localized captions for upload rules. They also remove the mapped drives of an
 * account, optionally after a confirmation prompt, and resolve the bucket behind a drive path. To
 * open a link, a small holder object takes the link and is passed to a new Thread whose entry
 * point is the holder's Open method. Any failure is caught on that thread and only written to
 * AppLogger. GetUploadRuleText calls GetSyncFilterText and GetBucketFilterText and joins their
 * results into one sentence.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;

using TorbeRo.Drive.UI.Properties;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Utils;
using Localization;

public static class AppHelpers
{
    /// <summary>
    /// Returns a new bitmap of the same size, and the caller owns it. Each output channel gets
    /// 0.3·R + 0.59·G + 0.11·B. For example, pure red (255,0,0) becomes about (76,76,76). The
    /// weights sum to 1.0, so white stays white. The fourth matrix row passes alpha through
    /// unchanged, and the zero fifth row adds no offset.
    /// </summary>
    public static Bitmap ToGrayscale(Bitmap Bmp)
    {
        var rgb = new Bitmap(Bmp.Width, Bmp.Height);
        var g = Graphics.FromImage(rgb);
        var colorMatrix = new ColorMatrix(new float[][]
        {
            new[] { 0.3f,  0.3f,  0.3f,  0, 0 },
            new[] { 0.59f, 0.59f, 0.59f, 0, 0 },
            new[] { 0.11f, 0.11f, 0.11f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 }
        });

        var attributes = new ImageAttributes();
        attributes.SetColorMatrix(colorMatrix);

        // The source rectangle matches the destination in pixels, so the image is recolored
        // without scaling.
        g.DrawImage(Bmp, new Rectangle(0, 0, Bmp.Width, Bmp.Height), 0, 0, Bmp.Width, Bmp.Height, GraphicsUnit.Pixel, attributes);
        g.Dispose();
        return rgb;
    }

	/// <summary>
	/// Does nothing for a null or empty url. Otherwise it starts the link on a new thread so the
	/// caller never waits on the shell. A failure there is only logged.
	/// </summary>
	public static void OpenUrlAsync(string url)
	{
		if (string.IsNullOrEmpty(url))
			return;

		var d = new UrlOpener();
		d.Url = url;
		// The thread is started and never joined. Process.Start and its error logging run on it,
		// apart from the caller.
		var t = new Thread(d.Open);
		t.Start();        
	}

    /// <summary>
    /// Gives a localized caption for the three known rule types. Any other value gives an empty
    /// string.
    /// </summary>
    public static string GetRuleTypeText(RuleType type)
    {
        switch (type)
        {
            case RuleType.Compress:
                return Resources.strRuleCompress;
            case RuleType.Encrypt:
                return Resources.strRuleEncrypt;
            case RuleType.SetHttpHeaders:
                return Resources.strSetHttpHeaders;
            default:
                return String.Empty;
        }
    }

    /// <summary>
    /// For the two extension-based filter types, the filter's FiltersToString() text fills the
    /// resource's format placeholder. A FilterType not handled here leaves the result empty.
    /// </summary>
    public static string GetSyncFilterText(SyncFilter filter)
    {
        string filterText = string.Empty;
        switch (filter.FilterType)
        {
            case FilterTypes.AllFiles:
                filterText = Resources.strRuleAllFiles;
                break;
            case FilterTypes.WithOnlyExtensions:
                filterText = String.Format(Resources.strRuleFilesOfTypes, filter.FiltersToString());
                break;
            case FilterTypes.NoExtensions:
                filterText = String.Format(Resources.strRuleFilesExceptTypes, filter.FiltersToString());
                break;
        }

        return filterText;
    }

    /// <summary>
    /// The storage-wide cases take their text from per-cloud resources, looked up by cloudTextId.
    /// The CloudFront cases use shared resource strings. An unlisted selection gives an empty
    /// string.
    /// </summary>
    public static string GetBucketFilterText(BucketFilter filter, CloudType cloudTextId)
    {
        string filterText = string.Empty;
        switch (filter.FilterType)
        {
            case BucketSelection.AnyStorage:
                filterText = CloudStorageHelper.StoragesResources[cloudTextId].UiSpecificText.RuleAnyBucketText;
                break;
            case BucketSelection.AnyDistribution:
                filterText = Resources.strRuleAnyCloudFront;
                break;
            case BucketSelection.ExceptDistribution:
                filterText = Resources.strRuleExceptCloudFront;
                break;
            case BucketSelection.ToStorage:
                filterText = String.Format(CloudStorageHelper.StoragesResources[cloudTextId].UiSpecificText.RuleIncludeBucketText, filter.BucketsToString());
                break;
            case BucketSelection.ExceptStorage:
                filterText = String.Format(CloudStorageHelper.StoragesResources[cloudTextId].UiSpecificText.RuleExcludeBucketText, filter.BucketsToString());
                break;
            default:
                break;
        }

        return filterText;
    }

    /// <summary>
    /// Only HttpHeadersRules has its own caption. Every other rule falls back to the StringTable
    /// entry, because ruleText is still empty at the check below. The strWhenUptoadTo format then
    /// appends the file-filter text and the bucket-filter text as its two arguments.
    /// </summary>
    public static string GetUploadRuleText(BaseRules rule, CloudType cloudType)
    {
        string ruleText = String.Empty;
        if (rule is HttpHeadersRules)
            ruleText = Resources.strRuleHttpHeaders;

        if (String.IsNullOrEmpty(ruleText))
        {
            ruleText = StringTable.Entry343();
        }
        return ruleText + String.Format(Resources.strWhenUptoadTo, GetSyncFilterText(rule.FileFilter), GetBucketFilterText(rule.BucketFilter, cloudType));
    }

    /// <summary>
    /// A null object gives an empty string rather than throwing.
    /// </summary>
    public static string ToSafeString(object obj)
    {
        return obj == null ? String.Empty : obj.ToString();
    }

    public static bool IsDesignMode
    {
        get
        {
            // Return true if the control is currently in design mode.
            return (LicenseManager.UsageMode == LicenseUsageMode.Designtime);
        }
    }

    /// <summary>
    /// Matches drives to the account by AccountID, ignoring case. When nothing matches, the method
    /// returns without prompting. With an owner, it asks Yes/No with No as the default button, and
    /// answering No leaves everything in place. Without an owner, it skips the prompt. For each
    /// match it logs the drive letter and calls RemoveDriveFromConfig with the account and the
    /// whole drives collection.
    /// </summary>
    public static void RemoveMappedDrives(TorbeRo.Client.Options.Settings account, MappedDrives drives, System.Windows.Forms.IWin32Window owner = null)
    {
        var matcher = new MappedDriveMatcher();
        matcher.Account = account;
        var driveList = drives.MappedDriveCollection.FindAll(matcher.MatchesAccount);
        if (driveList != null && driveList.Count > 0)
        {
            if (owner != null &&
                System.Windows.Forms.MessageBox.Show(
                    owner,
                    Resources.strRemoveStorageAccountWarning,
                    Resources.strRemoveStorageAccount,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Exclamation,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
                System.Windows.Forms.DialogResult.No)
                return;

            foreach (var mappedDrive in driveList)
            {
                AppLogger.InfoFormat5(StringTable.Entry344(), mappedDrive.DriveLetter);
                AlarmDispatcher.GetInstance().RemoveDriveFromConfig(matcher.Account, drives);
            }
        }
    }
    
    /// <summary>
    /// Like OpenUrlAsync, failures are only logged, but it does not check for an empty path.
    /// </summary>
    internal static void OpenUrlInBackground(string path)
    {
		var d = new FallbackUrlOpener();
		d.Link = path;
		var t = new Thread(d.Open);
		t.Start();
    }

	/// <summary>
	/// The bucket name is the first non-empty segment of the drive path. For example, "/photos/raw"
	/// split on "/" gives ["photos","raw"], so it asks ListBuckets for "photos". It throws when the
	/// path has no segment or no bucket is returned. The error text says vault for Glacier and
	/// bucket otherwise. When more than one bucket comes back, the first is used.
	/// </summary>
	public static BucketInfo GetBucketForDrive(CloudAccount api, MappedDriveSettings driveSettings)
	{
		var delimeter = api.GetDriver().DefaultPathDelimiter;
		var container = driveSettings.Path.Split(new[] { delimeter }, StringSplitOptions.RemoveEmptyEntries);
		if (container.Length == 0 || container[0] == string.Empty)
		{
			throw new Exception(string.Format(Resources.strError_FailedGetBucketFromDrive, driveSettings.DriveLetter, driveSettings.ID));
		}

		var buckets = api.GetClient().ListBuckets(container[0]);
		if (buckets.Length == 0)
		{
			var bucket = api.GetDriver().CloudType != CloudType.Glacier 
				? Resources.strBucket 
				: Resources.strVault;
			throw new Exception(string.Format(Resources.strBucketNotFound, bucket, container[0]));
		}
		return buckets[0];
	}

	/// <summary>
	/// Holds the URL for OpenUrlAsync. A failure to start it is logged with the exception attached.
	/// </summary>
	private sealed class UrlOpener
	{
		public string Url;
		public UrlOpener()
		{
		}

		public void Open()
		{
			try
			{
				System.Diagnostics.Process.Start(Url);
			}
			catch (Exception ex)
			{
				AppLogger.Error2(string.Format(StringTable.Entry345(), Url), ex);
			}
		}
	}
	/// <summary>
	/// Account must be set before MatchesAccount is used as the FindAll predicate.
	/// </summary>
	private sealed class MappedDriveMatcher
	{
		public TorbeRo.Client.Options.Settings Account;
		public MappedDriveMatcher()
		{
		}

		public bool MatchesAccount(MappedDriveSettings drive)
		{
			return drive.AccountID.Equals(Account.ID, StringComparison.OrdinalIgnoreCase);
		}
	}
	/// <summary>
	/// Holds the link for OpenUrlInBackground. It catches every failure and logs only the link,
	/// without the exception.
	/// </summary>
	private sealed class FallbackUrlOpener
	{
		public string Link;
		public FallbackUrlOpener()
		{
		}

		public void Open()
		{
			try
			{
				System.Diagnostics.Process.Start(Link);
			}
			catch
			{
				AppLogger.ErrorFormat5(StringTable.Entry346(), Link);
			}
		}
	}
}

/// <summary>
/// A single static logger obtained once under a fixed name. Each method forwards straight to the
/// matching TordaFenLogger call, and the number suffixes only tell the overloads apart.
/// </summary>
static class AppLogger
{
	/// <summary>
	/// Created once, when the class is first used, and shared by every caller.
	/// </summary>
	private static readonly TordaFenLogger Logger = TordaFenLogger.GetLogger(StringTable.Entry347());
	public static TordaFenLogger GetLogger()
	{
		return Logger;
	}

	public static void Debug3(object message)
	{
		Logger.Debug(message);
	}

	public static void Debug2(object message, Exception exception)
	{
		Logger.Debug(message, exception);
	}

	public static void DebugFormat2(string format, params object[] args)
	{
		Logger.DebugFormat(format, args);
	}

	public static void DebugFormat5(string format, object arg0)
	{
		Logger.DebugFormat(format, arg0);
	}

	public static void DebugFormat4(string format, object arg0, object arg1)
	{
		Logger.DebugFormat(format, arg0, arg1);
	}

	public static void DebugFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.DebugFormat(format, arg0, arg1, arg2);
	}

	public static void DebugFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.DebugFormat(provider, format, args);
	}

	public static void Info3(object message)
	{
		Logger.Info(message);
	}

	public static void Info2(object message, Exception exception)
	{
		Logger.Info(message, exception);
	}

	public static void InfoFormat2(string format, params object[] args)
	{
		Logger.InfoFormat(format, args);
	}

	public static void InfoFormat5(string format, object arg0)
	{
		Logger.InfoFormat(format, arg0);
	}

	public static void InfoFormat4(string format, object arg0, object arg1)
	{
		Logger.InfoFormat(format, arg0, arg1);
	}

	public static void InfoFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.InfoFormat(format, arg0, arg1, arg2);
	}

	public static void InfoFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.InfoFormat(provider, format, args);
	}

	public static void Warn3(object message)
	{
		Logger.Warn(message);
	}

	public static void Warn2(object message, Exception exception)
	{
		Logger.Warn(message, exception);
	}

	public static void WarnFormat2(string format, params object[] args)
	{
		Logger.WarnFormat(format, args);
	}

	public static void WarnFormat5(string format, object arg0)
	{
		Logger.WarnFormat(format, arg0);
	}

	public static void WarnFormat4(string format, object arg0, object arg1)
	{
		Logger.WarnFormat(format, arg0, arg1);
	}

	public static void WarnFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.WarnFormat(format, arg0, arg1, arg2);
	}

	public static void WarnFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.WarnFormat(provider, format, args);
	}

	public static void Error3(object message)
	{
		Logger.Error(message);
	}

	public static void Error2(object message, Exception exception)
	{
		Logger.Error(message, exception);
	}

	public static void ErrorFormat2(string format, params object[] args)
	{
		Logger.ErrorFormat(format, args);
	}

	public static void ErrorFormat5(string format, object arg0)
	{
		Logger.ErrorFormat(format, arg0);
	}

	public static void ErrorFormat4(string format, object arg0, object arg1)
	{
		Logger.ErrorFormat(format, arg0, arg1);
	}

	public static void ErrorFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.ErrorFormat(format, arg0, arg1, arg2);
	}

	public static void ErrorFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.ErrorFormat(provider, format, args);
	}

	public static void Fatal3(object message)
	{
		Logger.Fatal(message);
	}

	public static void Fatal2(object message, Exception exception)
	{
		Logger.Fatal(message, exception);
	}

	public static void FatalFormat2(string format, params object[] args)
	{
		Logger.FatalFormat(format, args);
	}

	public static void FatalFormat5(string format, object arg0)
	{
		Logger.FatalFormat(format, arg0);
	}

	public static void FatalFormat4(string format, object arg0, object arg1)
	{
		Logger.FatalFormat(format, arg0, arg1);
	}

	public static void FatalFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.FatalFormat(format, arg0, arg1, arg2);
	}

	public static void FatalFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.FatalFormat(provider, format, args);
	}

	public static bool IsDebugEnabled
	{
		get { return Logger.IsDebugEnabled; }
	}

	public static bool IsInfoEnabled
	{
		get { return Logger.IsInfoEnabled; }
	}

	public static bool IsWarnEnabled
	{
		get { return Logger.IsWarnEnabled; }
	}

	public static bool IsErrorEnabled
	{
		get { return Logger.IsErrorEnabled; }
	}

	public static bool IsFatalEnabled
	{
		get { return Logger.IsFatalEnabled; }
	}
}
