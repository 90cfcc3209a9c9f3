using System;
using TorbeRo.Base.Encryption;

/// <summary>Deletes a file (DeleteFileOperation).</summary>
public interface FileDeleteOperation : IOperation
{
}

/// <summary>Deletes a folder (DeleteFolderOperation).</summary>
public interface DeleteOperation : IOperation
{
}

/// <summary>Downloads a file (GetFileOperation).</summary>
public interface DownloadOperation : IOperation
{
}

/// <summary>Creates a folder (CreateFolderOperation).</summary>
public interface FolderCreateOperation : IOperation
{
}

/// <summary>Uploads a file (PutFileOperation).</summary>
public interface UploadOperation : IOperation
{
}

/// <summary>Multipart upload state of an operation: upload id and its change event.</summary>
internal interface IMultipartUpload
{
    string GetUploadId();
    void SetUploadId(string value);
    void AddUploadIdChanged(EventHandler<UploadIdEventArgs> handler);
    void RemoveUploadIdChanged(EventHandler<UploadIdEventArgs> handler);
    void RaiseUploadIdChanged(UploadIdEventArgs args);
}

/// <summary>Multipart upload state of an operation: flag and the two saved data blocks.</summary>
internal interface IMultipartUploadData
{
    bool GetFlag();
    void SetFlag(bool value);
    byte[] GetFirstData();
    void SetFirstData(byte[] value);
    byte[] GetSecondData();
    void SetSecondData(byte[] value);
}

/// <summary>Carries a new multipart upload id.</summary>
public class UploadIdEventArgs : EventArgs
{
    private readonly string uploadId;

    public UploadIdEventArgs(string uploadId)
    {
        this.uploadId = uploadId;
    }

    public string GetUploadId()
    {
        return this.uploadId;
    }
}

/// <summary>Parameters of an operation that may encrypt: flag, settings and the multipart upload id.</summary>
public class EncryptionContext : OperationParameters
{
    public bool EncryptionEnabled { get; set; }

    /// <summary>The multipart upload id to resume.</summary>
    public string UploadId { get; set; }

    public EncryptionSettings Settings { get; set; }
}

/// <summary>The cache and transfer settings a drive is mounted with.</summary>
public interface CacheSettings
{
    TimeSpan FolderCacheExpirationTime { get; }

    string FileCacheDirectory { get; }

    EncryptionSettings GetEncryptionSettings { get; }

    bool IsSigned { get; }

    bool IsVerified { get; }

    bool IsEncrypted { get; }

    bool IsLocked { get; }
}
