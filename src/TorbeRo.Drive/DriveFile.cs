/*
 * Represents one mountable drive. It validates its name, keeps a 32-bit id whose two halves form
 * VersionText, and builds the CloudFileSystem that serves its files. Mounting registers the drive
 * with the mount registry before loading the cache, and unmounting removes the registration before
 * the base teardown. Quota, size and progress figures come from the file system's StorageQuota
 * once SetBackupDestination has supplied one, with fixed fallbacks before that.
 */
using System;
using App.Strings;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.WebService.MBS;

/// <summary>
/// Represents a drive that user can mount.
/// </summary>
public partial class DriveFile : DriveBase
{
    /// <summary>
    /// Progress event
    /// </summary>
    public event EventHandler<ProgressEventArgs> Progress;

    /// <summary>
    /// Default char until SetDriveLetter runs; always stored upper-cased.
    /// </summary>
    private char driveLetter;
    private CloudFileSystem oCloudDriveFileSystem;
    private readonly uint id;
    private string driveName;
    private RulesCollection uploadRules;

    #region Properties

    /// <summary>
    /// Root file system
    /// </summary>
    protected override FileSystemBase GetRoot
    {
        get
        {
            return this.oCloudDriveFileSystem;
        }
    }

    /// <summary>
    /// Gets the type of the storage client
    /// </summary>
    public Type GetBackendType()
    {
        return this.oCloudDriveFileSystem.GetConnection.Provider.GetType();
    }

    /// <summary>
    /// ID
    /// </summary>
    public uint Version
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// Gets ID as string
    /// </summary>
    public string VersionText
    {
        get
        {
            // The high and low 16-bit halves of the id are passed as two format arguments.
            // Example: id 0x00020005 gives 2 and 5.
            return string.Format(StringTable.Text000, (this.id & 0xFFFF0000) >> 16, this.id & 0xFFFF);
        }
    }
    #endregion

    /// <summary>
    /// Mapped Drive
    /// </summary>
    /// <param name="connection">Cloud connection</param>
    /// <param name="path">The path</param>
    /// <param name="settings">Cache settings</param>
    /// <param name="driveID">Id uint value</param>
    /// <param name="driveName">Name</param>
    /// <param name="host">Drive host</param>
    public DriveFile(CloudConnection connection, string path, CacheSettings settings,
        uint driveID, string driveName, DriveHost host)
        : base(host)
    {
        if (connection == null)
        {
            throw new ArgumentNullException(StringTable.Text001);
        }
        // Names of up to 33 characters are accepted; null is allowed and becomes empty.
        if ((driveName != null) && (driveName.Length > 32 + 1))
        {
            throw new ArgumentOutOfRangeException(StringTable.Text002);
        }

        this.driveName = driveName ?? string.Empty;
        // The id must be set before the file system is created, because that constructor reads
        // VersionText to name its cache folders.
        this.id = driveID;

        this.oCloudDriveFileSystem = new CloudFileSystem(connection, path, settings, this);
    }

    /// <summary>
    /// Drive Letter
    /// </summary>
    public char DriveLetter
    {
        get
        {
            return this.driveLetter;
        }
    }

    /// <summary>
    /// Upload rules
    /// </summary>
    public RulesCollection UploadRules
    {
        get { return this.uploadRules; }
        set { this.uploadRules = value; }
    }

    #region Overrides

    protected override void SetDriveLetter(string drive)
    {
        // A one-character string is taken without a range check, while a longer string must start
        // with a letter A-Z in either case. In both cases the first character is stored
        // upper-cased before the base runs.
        if (drive.Length != 1)
        {
            if ((char.ToUpper(drive[0]) < 'A') || (char.ToUpper(drive[0]) > 'Z'))
            {
                throw new ArgumentOutOfRangeException(StringTable.Text003);
            }
        }
        this.driveLetter = char.ToUpper(drive[0]);
        base.SetDriveLetter(drive);
    }

    protected override void OnMount()
    {
        base.OnMount();
        MountRegistry.GetMounter().AddMounting(this);
        this.oCloudDriveFileSystem.Initialize();
    }

    protected override void OnUnmount()
    {
        MountRegistry.GetMounter().RemoveMounting(this);
        base.OnUnmount();
    }

    /// <summary>
    /// Gets a name of file system
    /// </summary>
    protected override string GetProviderName
    {
        get
        {
            return StringTable.Text004;
        }
    }

    protected override uint GetVersionNumber()
    {
        return this.id;
    }

    /// <summary>
    /// Volume label
    /// </summary>
    protected override string VolumeLabel()
    {
        return this.driveName;
    }

    /// <summary>
    /// Gets quota
    /// </summary>
    /// <returns></returns>
    protected override QuotaInfo GetQuota()
    {
        // With a backup session, the total is the space limit and the available space is the limit
        // minus the used size, clamped at zero, both converted to sectors.
        if (this.oCloudDriveFileSystem.GetBackupSession != null)
        {
            return new QuotaInfo
            {
                Total = this.oCloudDriveFileSystem.GetBackupSession.GetSpaceLimit() / base.SectorSize,
                Avalible = this.GetAvalibleSize() / base.SectorSize
            };
        }
        else
        {
            // Without one, both figures are 2^32 shifted left by 15, which is 2^47 bytes (128
            // TiB). With 512-byte sectors that reports 2^38 sectors.
            long size = 0x100000000L << 15;
            return new QuotaInfo
            {
                Total = size / base.SectorSize,
                Avalible = size / base.SectorSize
            };
        }
    }

    private long GetAvalibleSize()
    {
        long val = this.oCloudDriveFileSystem.GetBackupSession != null ? this.oCloudDriveFileSystem.GetBackupSession.GetSpaceLimit() - this.oCloudDriveFileSystem.GetBackupSession.GetUsedSize() : 0;
        // Used space above the limit reports zero available rather than a negative value.
        if (val < 0)
        {
            return 0;
        }

        return val;
    }

    protected override void ThrowUnsupported(string drive)
    {
        throw ErrorFactory.NotSupported();
    }

    /// <summary>
    /// Converts some internal exceptions into more user friendly ones.
    /// </summary>
    /// <param name="ex"></param>
    /// <returns></returns>
    protected override Exception TranslateException(Exception ex)
    {
        return CloudExceptionTranslator.Translate(ex);
    }
    #endregion

    public void SetBackupDestination(BackupDestination backupDestination)
    {
        this.oCloudDriveFileSystem.SetBackupDestination(backupDestination);
        Log.InfoFormat5(StringTable.Text005, this.DriveLetter);
    }

    internal void RaiseProgress(long percent)
    {
        // Raised only when there is a subscriber; the value passes through unchanged.
        if (Progress != null)
        {
            Progress(this, new ProgressEventArgs(percent));
        }
    }

    /// <summary>
    /// Uploaded size
    /// </summary>
    public long GetSize()
    {
        // Reports zero before a backup destination has been set.
        if (this.oCloudDriveFileSystem.GetBackupSession != null)
        {
            return this.oCloudDriveFileSystem.GetBackupSession.ReportUsedSpace();
        }
        return 0;
    }

    public void SetSize(long size)
    {
        // Ignored until a backup destination has been set.
        if (this.oCloudDriveFileSystem.GetBackupSession == null)
        {
            return;
        }
        this.oCloudDriveFileSystem.GetBackupSession.ResetOutsideReportSize(size);
    }
}
