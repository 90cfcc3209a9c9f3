/*
 * Handle for folders and the drive root that keeps an optional cloud folder and treats time, info
 * and flush calls as no-ops.
 */
using System;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

internal partial class EmptyFileHandle : IFileHandle
{
    private CloudFolder folder;

    public EmptyFileHandle(CloudFolder folder)
    {
        this.folder = folder;
    }

    public void SetTimes(uint securityInformation, uint length)
    {
    }

    /// <summary>
    /// Drops the folder reference only when the handle closes with delete-on-close.
    /// </summary>
    public void Release(bool deleteOnClose)
    {
        if (deleteOnClose)
        {
            this.folder = null;
        }
    }

    public void SetInfo(FileAttributes fileAttributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
    {
    }

    public void Unsupported()
    {
        throw ErrorFactory.NotSupported();
    }

    public void Flush()
    {
    }
}
