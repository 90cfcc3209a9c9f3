/*
 * Handle for drive files that routes reads, writes, size changes and time changes to a cached file
 * item fetched lazily from the cache layer. Each handle has at most one writer, opened on first
 * need. Reads prefer a fresh provider stream and fall back to a read stream kept for the handle's
 * life. The updated flag records that the writer changed the file, so cleanup knows to close it.
 */
using System;
using App.Strings;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

internal class WritableFileHandle : FileHandleBase, IFileHandle, IDisposable
{
    private IWriteStream readStream;
    private readonly CachedOperationFactory provider;
    private IFileWriter writableFile;
    private bool updated;
    private string remotePath;

    public string GetPath
    {
        get { return this.remotePath; }
        private set { this.remotePath = value; }
    }

    public WritableFileHandle(string remotePath, CachedOperationFactory provider, bool openWriter)
    {
        if (provider == null)
        {
            throw new ArgumentNullException(StringTable.Text008);
        }
        if (string.IsNullOrEmpty(remotePath))
        {
            throw new ArgumentNullException(StringTable.Text009);
        }
        this.provider = provider;
        this.GetPath = remotePath;
        // CreateFile passes true, so the writer is resolved at once and the new file counts as
        // updated; OpenFile passes false.
        if (openWriter)
        {
            this.Open();
            this.updated = true;
        }
    }

    #region IFileHandle members

    public int Read(byte[] buffer, int offset, long position)
    {
        // A stream from OpenStream serves this one read and is then disposed. When none is
        // available, the handle's own read stream is opened once and kept until Dispose.
        IWriteStream stream = this.provider.OpenStream(this.GetPath);
        if (stream == null)
        {
            this.OpenReadStream();
            return this.readStream.WriteBlock(buffer, offset, position);
        }
        using (stream)
        {
            return stream.WriteBlock(buffer, offset, position);
        }
    }

    public void Write(byte[] buffer, int offset, long position)
    {
        this.Open();
        this.writableFile.WriteData(buffer, offset, position);
        this.updated = true;
    }

    public void SetAllocationSize(long fileSize)
    {
    }

    public void SetEndOfFile(long fileSize)
    {
        this.Open();
        // A size over the cache folder's limit is the disk-full case and throws before the length
        // changes.
        if (CacheDirectoryRegistry.Instance.ExceedsCacheLimit(((CachedFileElement)this.writableFile).CacheFolder, fileSize))
        {
            Log.Error3(string.Format(StringTable.Text010, fileSize));
            throw ErrorFactory.DiskFull();
        }
        ((CachedFileElement)this.writableFile).Transferred -= this.OnTransferred;
        ((CachedFileElement)this.writableFile).Transferred += this.OnTransferred;
        // Just above, the Transferred handler is removed and then added again, so repeated size
        // changes leave only one subscription.
        this.writableFile.SetLength(fileSize);
        this.provider.UpdateSize(this.GetPath, fileSize);
        this.updated = true;
    }

    private void OnTransferred(object sender, TransferEventArgs e)
    {
        // Completed transfers lower the quota and others raise it; for example, 4096 bytes
        // completed adjusts it by -4096. The handler then unsubscribes itself, so each
        // SetEndOfFile adjusts the quota at most once.
        this.provider.AdjustQuota(e.GetSize() * (e.GetCompleted() ? -1 : 1));
        ((CachedFileElement)this.writableFile).Transferred -= this.OnTransferred;
    }

    public void SetSecurity(uint securityInformation, uint length)
    {
    }

    public void Cleanup(bool deleteOnClose)
    {
        // The writer is closed only on delete-on-close and only if this handle changed it. Updated
        // becomes true only after Open succeeds, so the writer is non-null here.
        if (deleteOnClose)
        {
            if (this.updated)
            {
                this.writableFile.Close();
            }
            this.updated = false;
        }
    }

    public void SetBasicInfo(FileAttributes fileAttributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
    {
        this.Open();
        this.writableFile.SetTimes(fileAttributes, creationTime, lastAccessTime, lastWriteTime);
        this.provider.UpdateAttributesAndTimes(this.GetPath, fileAttributes, creationTime, lastAccessTime, lastWriteTime);
    }

    public void Close()
    {
        // Flushes only a writer that was opened; a handle that only read does nothing here.
        if (this.writableFile != null)
        {
            this.writableFile.Flush();
        }
    }

    #endregion

    #region Private

    private void Open()
    {
        // Resolves the cached file item once. A missing item throws ApplicationException and
        // leaves the field null, so a later call tries again.
        if (this.writableFile == null)
        {
            this.writableFile = ((CachedFileSystemBase)this.provider).GetFileItem(this.GetPath);
            if (this.writableFile == null)
            {
                throw new ApplicationException(string.Format(StringTable.Text011, this.GetPath));
            }
        }
    }

    private void OpenReadStream()
    {
        if (this.readStream == null)
        {
            this.readStream = this.provider.OpenWriteStream(this.GetPath);
            if (this.readStream == null)
            {
                throw new ApplicationException(string.Format(StringTable.Text012, this.GetPath));
            }
        }
    }

    #endregion

    public void Dispose()
    {
        // Only the kept read stream is released here.
        if (this.readStream != null)
        {
            this.readStream.Dispose();
        }
    }
}
