// Stands in for the maker's CBFS wrapper (TorbeRo.CbfsInterface): drives, file-system callbacks, handles, driver setup.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.CbfsInterface.Cbfs;
using Win32FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

namespace TorbeRo.CbfsInterface.Cbfs.Win32
{
    [Flags]
    public enum FileAttributes : uint
    {
        ReadOnly = 0x1,
        Hidden = 0x2,
        System = 0x4,
        Directory = 0x10,
        Archive = 0x20,
        Device = 0x40,
        Normal = 0x80,
        Temporary = 0x100,
        SparseFile = 0x200,
        ReparsePoint = 0x400,
        Compressed = 0x800,
        Offline = 0x1000,
        NotContentIndexed = 0x2000,
        Encrypted = 0x4000,
    }
}

namespace TorbeRo.CbfsInterface.Cbfs
{
    public enum NetworkAccessType
    {
        NotSet = -1,
        None = 0,
        Read = 1,
        ReadWrite = 2,
    }

    public class MountOptions
    {
        public NetworkAccessType NetworkAccess { get; set; }

        public bool MountAsDisk { get; set; }

        public bool MountAsNetworkShare { get; set; }

        public bool VisibleInCurrentSessionOnly { get; set; }
    }

    public class DriveStatusEventArgs : EventArgs
    {
        public DriveStatusEventArgs(DriveStatus status)
        {
            this.Status = status;
        }

        public DriveStatus Status { get; private set; }
    }
}

/// <summary>Metadata of a file or folder as the driver sees it; the Utc/IsDirectory/FileSize names are the same fields.</summary>
public class FileMetadata
{
    public bool Folder { get; set; }

    public Win32FileAttributes Attributes { get; set; }

    public DateTime CreationTime { get; set; }

    public DateTime LastAccessTime { get; set; }

    public DateTime LastWriteTime { get; set; }

    public long Size { get; set; }

    public long StoredSize { get; set; }

    public bool IsDirectory
    {
        get { return this.Folder; }
        set { this.Folder = value; }
    }

    public long FileSize
    {
        get { return this.Size; }
        set { this.Size = value; }
    }

    public long AllocationSize
    {
        get { return this.StoredSize; }
        set { this.StoredSize = value; }
    }

    public DateTime CreateTimeUtc
    {
        get { return this.CreationTime; }
        set { this.CreationTime = value; }
    }

    public DateTime LastAccessTimeUtc
    {
        get { return this.LastAccessTime; }
        set { this.LastAccessTime = value; }
    }

    public DateTime LastWriteTimeUtc
    {
        get { return this.LastWriteTime; }
        set { this.LastWriteTime = value; }
    }
}

/// <summary>An item the driver lists: its name and metadata.</summary>
public interface CacheValue
{
    FileMetadata GetMetadata();

    string GetName();
}

/// <summary>An open file or folder the driver reads and writes through.</summary>
public interface IFileHandle
{
    int Read(byte[] buffer, int count, long position);

    void Write(byte[] buffer, int count, long position);

    void SetAllocationSize(long size);

    void SetEndOfFile(long size);

    void SetSecurity(uint securityInformation, uint length);

    void Cleanup(bool deleteOnClose);

    void SetBasicInfo(Win32FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime);

    void Close();
}

public abstract class FileHandleBase
{
}

/// <summary>The file-system callbacks the driver calls on a mounted drive.</summary>
public interface FileSystemBase
{
    FileHandleBase CreateFile(string path, uint creationDisposition, Win32FileAttributes creationAttributes, uint desiredAccess);

    IFileHandle CreateDirectory(string path, uint creationDisposition, Win32FileAttributes creationAttributes, uint desiredAccess);

    IFileHandle OpenFile(string path, uint creationDisposition, uint desiredAccess);

    IEnumerator<CacheValue> EnumerateChildren(string fileName, string pattern);

    CacheValue GetItem(string path);

    bool Exists(string path);

    bool CanDelete(string path);

    bool CanRename(string path);

    void Delete(string path);

    void RemoveDirectory(string path);

    void Rename(string oldPath, string newPath);

    void Copy(string oldPath, string newPath);

    void Reset();

    void SetDriveLetter(char driveLetter);
}

/// <summary>Lets a callback ask the driver for more time.</summary>
public interface CancellationHandle
{
    void C(int timeout);
}

public interface IPersistenceOptions
{
    bool DBCacheEnabled { get; }

    DriveStatus c();
}

public class QuotaInfo
{
    public long Total { get; set; }

    public long Avalible { get; set; }
}

/// <summary>Per-drive settings the driver reads when it mounts.</summary>
public interface DriveHost
{
    bool FileCacheEnabled { get; }

    bool MetaDataCacheEnabled { get; }

    bool NonexistentFilesCacheEnabled { get; }

    bool DatabaseCacheEnabling { get; }

    bool ReadOnly { get; }
}

/// <summary>
/// A drive the driver mounts. Mount and Unmount change its status and raise StatusChanged; the driver
/// then calls the callbacks of Root.
/// </summary>
public abstract class DriveBase : CancellationHandle, IPersistenceOptions, IDisposable
{
    public const int DefaultSectorSize = 512;

    private readonly DriveHost host;
    private readonly object sync = new object();
    private DriveStatus status = DriveStatus.NotStarted;
    private int callbackTimeout;

    protected DriveBase(DriveHost host)
    {
        this.host = host;
    }

    public event EventHandler<DriveStatusEventArgs> StatusChanged;

    public DriveStatus DriveStatus
    {
        get { return this.status; }
    }

    public string MountPoint { get; private set; }

    public MountOptions Options { get; private set; }

    public int SectorSize
    {
        get { return DefaultSectorSize; }
    }

    public FileSystemBase Root
    {
        get { return this.GetRoot; }
    }

    public string Label
    {
        get { return this.VolumeLabel(); }
    }

    public uint SerialNumber
    {
        get { return this.GetVersionNumber(); }
    }

    protected abstract FileSystemBase GetRoot { get; }

    protected abstract string GetProviderName { get; }

    protected abstract uint GetVersionNumber();

    protected abstract string VolumeLabel();

    protected abstract QuotaInfo GetQuota();

    protected abstract void ThrowUnsupported(string drive);

    protected abstract Exception TranslateException(Exception ex);

    protected virtual void SetDriveLetter(string drive)
    {
        this.MountPoint = drive;
        this.GetRoot.SetDriveLetter(drive[0]);
    }

    protected virtual void OnMount()
    {
    }

    protected virtual void OnUnmount()
    {
    }

    bool IPersistenceOptions.DBCacheEnabled
    {
        get { return this.host == null || this.host.DatabaseCacheEnabling; }
    }

    DriveStatus IPersistenceOptions.c()
    {
        return this.status;
    }

    void CancellationHandle.C(int timeout)
    {
        this.callbackTimeout = timeout;
    }

    /// <summary>Mounts the drive at a letter or folder.</summary>
    public void Mount(string mountPoint, MountOptions options)
    {
        if (string.IsNullOrEmpty(mountPoint))
        {
            throw new ArgumentNullException("mountPoint");
        }
        lock (this.sync)
        {
            if (this.status == DriveStatus.DriveMounted)
            {
                throw new InvalidOperationException("The drive is already mounted.");
            }
            this.Options = options ?? new MountOptions();
            this.SetStatus(DriveStatus.Starting);
            try
            {
                this.SetDriveLetter(mountPoint);
                this.OnMount();
            }
            catch (Exception ex)
            {
                this.SetStatus(DriveStatus.Unmounted);
                throw this.TranslateException(ex);
            }
            this.SetStatus(DriveStatus.DriveMounted);
        }
    }

    public void Unmount()
    {
        lock (this.sync)
        {
            if (this.status != DriveStatus.DriveMounted)
            {
                return;
            }
            this.OnUnmount();
            this.SetStatus(DriveStatus.Unmounted);
        }
    }

    public void Dispose()
    {
        this.Unmount();
    }

    private void SetStatus(DriveStatus value)
    {
        this.status = value;
        EventHandler<DriveStatusEventArgs> handler = this.StatusChanged;
        if (handler != null)
        {
            handler(this, new DriveStatusEventArgs(value));
        }
    }
}

/// <summary>The Win32 errors the driver hands back for failed callbacks.</summary>
public static class ErrorFactory
{
    public static Exception FileNotFound()
    {
        return new FileNotFoundException("The file was not found.");
    }

    public static Exception NotSupported()
    {
        return new NotSupportedException("The operation is not supported.");
    }

    public static Exception DiskFull()
    {
        return new IOException("There is not enough space on the disk.", unchecked((int)0x80070070));
    }

    public static Exception ForbiddenOperation()
    {
        return new UnauthorizedAccessException("Access is denied.");
    }

    public static Exception TooManyCallsFailed()
    {
        return new IOException("Too many calls to the storage failed.");
    }

    public static Exception Timeout()
    {
        return new TimeoutException("The storage did not answer in time.");
    }

    public static Exception InvalidContainerName()
    {
        return new ArgumentException("The name is not valid.");
    }

    public static Exception ContainerNotEmpty()
    {
        return new IOException("The directory is not empty.", unchecked((int)0x80070091));
    }

    public static Exception CreateQuotaExceededException()
    {
        return new IOException("The storage quota is exceeded.", unchecked((int)0x80070070));
    }

    /// <summary>The item already exists.</summary>
    public static Exception j()
    {
        return new IOException("The item already exists.", unchecked((int)0x800700B7));
    }

    /// <summary>The file already exists.</summary>
    public static Exception J()
    {
        return new IOException("The file already exists.", unchecked((int)0x80070050));
    }

    /// <summary>The storage request failed or was not finished in time.</summary>
    public static Exception M()
    {
        return new IOException("The storage request did not complete.");
    }
}

/// <summary>Maps any other error to one the driver can hand back.</summary>
public static class ErrorMapper
{
    public static Exception Map(Exception ex)
    {
        if (ex is DirectoryNotFoundException)
        {
            return ErrorFactory.FileNotFound();
        }
        if (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException || ex is TimeoutException)
        {
            return ex;
        }
        return new IOException(ex.Message, ex);
    }
}

namespace TorbeRo.CbfsInterface
{
    /// <summary>
    /// Installs the driver package. The driver is a stand-in: install writes a marker file in the
    /// installation folder (where this assembly lies), status reads it. No reboot is ever needed.
    /// </summary>
    public static class CabInstaller
    {
        public const string MarkerFileName = "cbfs.installed";

        private static string MarkerPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(CabInstaller).Assembly.Location), MarkerFileName);
        }

        public static void Install(string cabFileName, string productName, out bool rebootRequired)
        {
            if (!File.Exists(cabFileName))
            {
                throw new FileNotFoundException("The driver package was not found.", cabFileName);
            }
            File.WriteAllText(MarkerPath(), productName);
            rebootRequired = false;
        }

        public static void Uninstall(string cabFileName, string productName, out bool rebootRequired)
        {
            if (File.Exists(MarkerPath()))
            {
                File.Delete(MarkerPath());
            }
            rebootRequired = false;
        }

        public static Cbfs.DriverStatus GetDriverInfo(string productName, out Version version)
        {
            if (!File.Exists(MarkerPath()))
            {
                version = null;
                return Cbfs.DriverStatus.dsNotInstalled;
            }
            version = typeof(CabInstaller).Assembly.GetName().Version;
            return Cbfs.DriverStatus.dsRunning;
        }

        /// <summary>Lets the current process act for the driver's installer; nothing to do here.</summary>
        public static void EmuElevateProcess(string productName)
        {
        }

        /// <summary>Reads the helper installer's log; the stand-in keeps none, so no reboot is asked for.</summary>
        public static void GetInstallLog(string name, string path, out bool rebootRequired, bool install)
        {
            rebootRequired = false;
        }

        public static void GetUninstallLog(string name, out bool rebootRequired)
        {
            rebootRequired = false;
        }
    }
}
