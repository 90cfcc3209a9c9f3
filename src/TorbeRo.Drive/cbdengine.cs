using System.Reflection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

using TorbeRo.Drive.Remote;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client;
using TorbeRo.Client.Command;
using TorbeRo.Client.Options;
using TorbeRo.Base;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Base.Encryption;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Utils;
using TorbeRo.Drive.FileCache;

public interface IOperation
{
    DriveFile GetOptions();
    string GetTitle();
    OperationId GetId();
    int GetProgress();
    void SetProgress(int progress);
    OperationStatus GetStatus();
    void Cancel();
    void Pause();
    void Resume();
    void Restart();
    void Retry();
    string GetDescription();
    void AddProgressChanged(EventHandler<CompletionEventArgs> handler);
    void RemoveProgressChanged(EventHandler<CompletionEventArgs> handler);
    void AddCompleted(EventHandler<EventArgs> handler);
    void RemoveCompleted(EventHandler<EventArgs> handler);
}

internal interface IProgressOperation : IOperation
{
    void AddDataReceived(EventHandler<FlagEventArgs> handler);
    void RemoveDataReceived(EventHandler<FlagEventArgs> handler);
}

public interface INotifyingOperation : IOperation
{
    void AddStateChanged(EventHandler<RequestEventArgs> handler);
    void RemoveStateChanged(EventHandler<RequestEventArgs> handler);
}

internal interface IOperationHandler
{
    void Handle(IOperation operation);
}

public enum OperationStatus
{
    Idle = 0,
    Queued = 1,
    Running = 2,
    Paused = 3,
    Completed = 4,
    Failed = 5,
    Cancelled = 6,
    Retrying = 7,
}

internal interface ITrackedOperation : IOperation
{
    CommandBase GetSnapshot();
}

public interface IOperationDetails : IOperation
{
    Exception OperationError
    {
        get;
        set;
    }

    OperationType OperationType
    {
        get;
    }
}

public interface IOperationCompletable : IOperation
{
    void AddFinished(EventHandler<RequestEventArgs> handler);
    void RemoveFinished(EventHandler<RequestEventArgs> handler);
}

public interface IFileOperation : IOperation
{
    string GetPath();
    void AddPathChanged(EventHandler<NotificationEventArgs> handler);
    void RemovePathChanged(EventHandler<NotificationEventArgs> handler);
}

public interface IDescribedOperation : IOperation
{
    string GetLabel();
}

internal interface IEventEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
{
    void AddItemReceived(EventHandler<ValueEventArgs<T>> handler);
    void RemoveItemReceived(EventHandler<ValueEventArgs<T>> handler);
    void AddItemError(EventHandler<ErrorEventArgs> handler);
    void RemoveItemError(EventHandler<ErrorEventArgs> handler);
    void AddCompleted(EventHandler handler);
    void RemoveCompleted(EventHandler handler);
    void AddClosed(EventHandler handler);
    void RemoveClosed(EventHandler handler);
}

public interface IEncryptionOptions
{
    bool IsEncrypted { get; }
    EncryptionSettings GetEncryptionSettings { get; }
    bool IsSigned { get; }
    bool IsVerified { get; }
    bool IsLocked { get; }
    bool IsReadOnly { get; }
    bool IsShared { get; }
}

[Flags]
internal enum TransferFlags
{
    Extended = 65536,
    Basic = 1,
    Standard = 296,
    StandardWithMetadata = 297,
    Secure = 2,
    SecureComplete = 598,
    Full = 598,
}

public interface IFileStateFlags
{
    bool IsEnabled();
    bool IsHidden();
    bool IsArchived();
    bool IsSynced();
}

public interface IFileInfo
{
    DateTime GetModifiedDate();
    long GetSize();
    long GetCompressedSize();
    FileMetadata GetFolder();
    Stream OpenStream();
    void Refresh(object state, bool force);
}

internal interface ITimedFile : IFileWriter, CacheValue
{
    TimeSpan GetElapsed();
    TimeSpan GetTimeout();
}

internal interface IOperationFactory
{
    IOperationCompletable CreateOperation(string path);
}

internal interface IUploadFactory
{
    UploadOperation CreateUpload(string path, IFileInfo fileInfo, long? operationId = null, string uploadId = null);
}

internal interface IFolderCreateFactory
{
    FolderCreateOperation CreateNewFolder(string path, long? operationId = null);
}

internal interface IProgressOperationFactory
{
    IProgressOperation CreateProgressOperation(string path, bool treatMissingAsEmpty);
}

internal interface IErrorOperationFactory
{
    IOperationDetails CreateErrorOperation(string operationName, string path, long? operationId, Exception error);
}

internal interface ILogStore
{
    FolderCacheEntry Lookup(CacheKey key);
    FolderCacheEntry Query(string path, string name, SyncMode mode);
    void Append(CacheKey key);
    void Store(CacheKey key);
    void Record(string path, string name, string oldValue, string newValue, bool isFolder);
    void Remove(string path, string name);
}

internal interface IVersionState
{
    bool IsValid();
    void SetValid(bool value);
    long GetVersionNumber();
    void SetVersionNumber(long value);
    long GetTimestamp();
    void SetTimestamp(long value);
}

internal interface IWriteStream : IDisposable
{
    int WriteBlock(byte[] buffer, int count, long offset);
}

internal interface IFileWriter
{
    void WriteData(byte[] buffer, int count, long offset);
    void SetLength(long length);
    void Flush();
    void Close();
    void SetTimes(TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime);
}

public interface IFileStreamSource
{
    Stream OpenRead();
    void SetModifiedDate(DateTime modifiedDate);
}

internal interface ICloudFileSystem
{
    void Mount(CachedFileSystemBase fileSystem);
    ITimedFile CreateFile(string path, TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes attributes, FileElementInfo elementInfo = null);
    void WriteChunk(string path, byte[] buffer, int count, long offset);
    void SetSize(string path, long size);
    IFileWriter OpenFile(string path);
    IWriteStream OpenWriter(string path);
    void DeleteFile(string path);
    void RenameFile(string oldPath, string newPath);
    [Obsolete("This method is for beta only")]
    void ResetCache();
    void MoveFile(string oldPath, string newPath);
}

internal interface IStreamOperationFactory
{
    INotifyingOperation CreateStreamOperation(string path, string mask);
}

internal interface IDeleteOperationFactory
{
    FileDeleteOperation CreateFileDelete(string path, long? operationId = null);
    DeleteOperation CreateFolderDelete(string path, long? operationId = null);
}

internal interface IDownloadFactory
{
    DownloadOperation CreateDownload(string path, IFileStreamSource source, long? operationId = null);
}

internal interface IWriteStreamProvider
{
    IWriteStream OpenWriteStream(string path);
}

internal interface IOperationFactoryProvider
{
    IDescribedOperation CreateFileMove(string sourcePath, string targetPath, long? operationId = null, string uploadId = null);
    IFileOperation CreateFolderMove(string sourcePath, string targetPath, long? operationId = null);
}

internal enum SyncMode
{
    Disabled = 0,
    Enabled = 1,
    Automatic = 2,
    Manual = 3,
}

public interface IStorageUsage
{
    string GetName();
    long GetTotalBytes();
    long GetUsedBytes();
    long GetFreeBytes();
    TimeSpan GetAge();
}

public enum LogLevel
{
    Info = 0,
    Warning = 1,
    Error = 2,
}

internal enum CacheRecordState
{
    Pending = 0,
    Active = 1,
    Stale = 2,
    Synced = 3,
    Deleted = 4,
    Archived = 5,
}

public interface ICacheSettings
{
    TimeSpan FolderCacheExpirationTime
    {
        get;
    }

    string FileCacheDirectory
    {
        get;
    }

    long? CacheDirectoryLimit
    {
        get;
    }
}

internal interface IPathMapper
{
    string ToVirtualPath(string path);
    string ToNativePath(string path);
}

namespace TorbeRo.Drive
{
    [Flags]
    [System.Reflection.Obfuscation]
    public enum MetadataLoadType
    {
        None = 0,
        OriginalModifiedDate = 0x00000001,
        OriginalSize = 0x00000002,
        OnDemand = 0x00000008
    }
}
namespace TorbeRo.Drive.DatabaseCache
{
    [System.Reflection.Obfuscation]
    internal interface IDatabaseCache
    {
        bool IsActive
        {
            get;
            set;
        }

        void SetFolderManager(CachedFileSystemBase fodlerManager);
        void SaveFileCache(ITimedFile fileCache);
        void RemoveFileCache(string virtualPath);
        void RenameFileCache(string oldVirtualPath, string newVirtualPath);
        void SaveFileVersionCache(string parentFileName, IVersionState verFile);
        void RemoveFileVersionCache(string parentFile, int versionNumber);

        void SaveOperationCache(IOperation op, Exception e = null);
        void SaveMultipartUploadId(OperationId operationId, string uploadId);
        void RemoveOperation(IOperation op);

        void LoadOnStart();
        void RetryOperationCache(OperationId operationId);

        void SetUsedSizeOfReport(Int64 newValue);
        void SetUsedSizeInSesion(Int64 newValue);

        Int64 GetUsedSpaceOutsideReport();
    }
}

namespace TorbeRo.Drive.FileCache
{
    [System.Reflection.Obfuscation]
    public enum FileCacheElementStatus
    {
        
        ReadOnly = 0,
        ReadWrite,
    }
}

namespace TorbeRo.Drive.Options
{
    [System.Reflection.Obfuscation]
    public enum ProductCommonMode
    {
        AllUsers = 0,
        PerMachine = AllUsers,
        Common = AllUsers,
        CommonAppMode = AllUsers,
        AwsBusiness = AllUsers,
        Pro = AllUsers,
        BearShare = AllUsers,
        Personal,
        PerUser = Personal,
        PerUserOnly = Personal,
        Retail = Personal,
        Normal = Personal,
        DefaultOldVersion,
        UnInitialized = DefaultOldVersion,
        Undefined = DefaultOldVersion,
        Standard,
        Gateway,
        Enterprise = Gateway,
        Client,
        License,
    }
}

namespace TorbeRo.Drive.Remote
{
    [System.Reflection.Obfuscation]
    public delegate void DriveStatusChangedEvent(String driveSettingsID, DriveStatus driveStatus);

    [System.Reflection.Obfuscation]
    public interface IRemoteServer
    {
        Boolean IsLicensed
        {
            get;
        }
        
        HostedPlanTrialStatus TrialStatus
        {
            get;
        }

        List<OperationInfo> GetOperationsList();

        event MessageArrivedEvent MessageArrived;
        event DriveStatusChangedEvent DriveStatusChanged;
        MappedDriveInfo GetDriveStatus(String driveSettingsID);
        void MountDrive(string settingsFolder, String driveSettingsID);
        void UnmountDrive(String driveSettingsID);

        void StopHost();

        TrafficDetails GetTrafficDetails();
        void ResetTrafficDetails();
        void ApplySettingBandwidth();

        void CancelOperation(OperationInfo opInfo);
        void RetryOperation(OperationInfo opInfo);

        void RemoveMappedDriveByAccount(Settings accountSettings, MappedDrives mappedDrives);
        
    }

    [System.Reflection.Obfuscation]
    public delegate void MessageArrivedEvent(AlarmMessage alarmMessage, Boolean forceMessage = false);
    [Serializable]
    [System.Reflection.Obfuscation]
    public enum OperationType
    {
        Unknown = 0,
        List,
        OperationTypeList = List,
        GetInfo,
        OperationTypeGetInfo = GetInfo,
        Upload,
        OperationUpload = Upload,
        Download,
        OperationDownload = Download,
        Delete,
        OperationDelete = Delete,
        Move,
        OperationCopy = Move,
        RestoreDir,
        RestoreFile,
        RestoreVersionInfo,
        BackupNow,
        Cleanup,
        Verification
    }
}

namespace TorbeRo.Drive.Utils
{
    [System.Reflection.Obfuscation]
    internal enum CacheElementStatus
    {
        SubmittedForDelete = 0,
        DeleteCommitted,
        NewlyCreatedOrModified,
        UploadCommitted,
        UpdatedFromCloud,
        None,
    }
}

namespace TorbeRo.Drive.WebService.MBS
{
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void ChangeUserPasswordCompletedEventHandler(object sender, ChangeUserPasswordCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void CheckOnlineAccessAliasCompletedEventHandler(object sender, CheckOnlineAccessAliasCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void CheckUserExistsCompletedEventHandler(object sender, CheckUserExistsCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void CheckUserLicenseCompletedEventHandler(object sender, CheckUserLicenseCompletedEventArgs e);

    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum CloudStorageProvider {
        
        Amazon,
        
        Google,
        
        Azure,
        
        Dunkel,
        
        Walrus,
        
        Nirvanix,
        
        Mezeo,
        
        SkyBack,
        
        LocalFS,
        
        Scality,
        
        Tiscaly,
        
        HostEurope,
        
        Seeweb,
        
        Connectria,
        
        OpenStack,
        
        Rackspace,
        
        Clodo,
        
        HPCloud,
        
        Glacier,
        
        Aruba,
        
        Cloudian,
        
        Constant,
        
        DreamObjects,
        
        EasyStorage,
        
        GreenQloud,
        
        Haylix,
        
        Unknown,
        
        FTP,
        
        SFTP,
        
        SoftLayer,
        
        Cloudwatt,
        
        Havenco,
        
        Thinkon,
    }

    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum DestinationAuthType {
        
        Standard,
        
        KeyStone,
        
        KeyStoneV3,
    }

    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum EnumStorageType {
        
        AmazonS3,
        
        Cloudian,
        
        Constant,
        
        Scality,
        
        Tiscali,
        
        GreenQloud,
        
        Connectria,
        
        Dunkel,
        
        HostEurope,
        
        Seeweb,
        
        Walrus,
        
        Aruba,
        
        DreamObjects,
        
        Azure,
        
        Havenco,
        
        ThinkOn,

        FTP,
        
        SFTP,

        Webzilla,

        Google,

        GoogleDrive,

        GoogleOAuth,

        GoogleDriveOAuth,

        AmazonS3Chinese,

        LocalFS,

        OpenStack,

        OracleCloud,

        CenturyLink,
    }

    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetAvailableWindowsBuildsCompletedEventHandler(object sender, GetAvailableWindowsBuildsCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetBackupDestinationsCompletedEventHandler(object sender, GetBackupDestinationsCompletedEventArgs e);
    
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetUserTokenCompletedEventHandler(object sender, GetUserTokenCompletedEventArgs e);
    
    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum MBSBuildFrameworkType {
        
        FW_ver2_0,
        
        FW_ver4_0,
    }
    
    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum MBSBuildType {
        
        NA,
        
        Desktop,
        
        WHS,
        
        Vail,
        
        Aurora,
        
        Mac,
        
        SqlServer,
        
        Exchange,
        
        SqlExchange,
        
        NetworkShares5,
        
        NetworkShares20,
        
        LinuxEc2SnapshotAgent,
        
        BareMetal,
        
        VMware,
        
        LinuxUbuntu12,

        LinuxUbuntu14,

        LinuxMac,
        
        Box,
        
        CommonWindowsBuild,
        
        LinuxRedHat7,
        
        LinuxRedHat6,
        
        ADBridge,
        
        Dedup,
        
        AndroidOnlineAccess,
        
        IOSOnlineAccess,
        
        Drive,
        
        Enterprise,
        
        Server,
        
        Synology370,
        
        Synologyx64,
        
        Qnapx64,
    }
    
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void RemindUserPasswordCompletedEventHandler(object sender, RemindUserPasswordCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void ReportIssueCompletedEventHandler(object sender, ReportIssueCompletedEventArgs e);
    
    [Serializable]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public enum ReportType {
        
        Backup,
        
        Restore,
    }
     
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void ReportUsageStatCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	
    [GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void UserSignUpCompletedEventHandler(object sender, UserSignUpCompletedEventArgs e);
}
