/*
 * Implements the driver's IFileHandle calls explicitly, each forwarding to a member of this
 * handle. Every call that would read, write or resize content goes to Unsupported, while security,
 * attribute, cleanup and close calls map to the handle's SetTimes, SetInfo, Release and Flush.
 */
using System;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

/// <summary>The driver's handle calls, mapped onto this handle's own members; a folder has no content.</summary>
internal partial class EmptyFileHandle
{
    int IFileHandle.Read(byte[] buffer, int count, long position)
    {
        this.Unsupported();
        // A byte count of 0 is returned only if Unsupported returns instead of throwing.
        return 0;
    }

    void IFileHandle.Write(byte[] buffer, int count, long position)
    {
        this.Unsupported();
    }

    void IFileHandle.SetAllocationSize(long size)
    {
        this.Unsupported();
    }

    void IFileHandle.SetEndOfFile(long size)
    {
        this.Unsupported();
    }

    void IFileHandle.SetSecurity(uint securityInformation, uint length)
    {
        this.SetTimes(securityInformation, length);
    }

    void IFileHandle.Cleanup(bool deleteOnClose)
    {
        this.Release(deleteOnClose);
    }

    void IFileHandle.SetBasicInfo(FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
    {
        this.SetInfo(attributes, creationTime, lastAccessTime, lastWriteTime);
    }

    void IFileHandle.Close()
    {
        this.Flush();
    }
}
