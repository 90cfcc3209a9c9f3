/*
 * Represents one file on disk as a versioned item. Each read, write or resize opens its own
 * short-lived FileStream by path, while fields kept in memory track when the object was created,
 * read and changed. Once marked valid, the object rejects most changes to size, content,
 * attributes and times. Once deleted through Refresh, it also rejects reads. A running total,
 * adjusted on each resize, is reported both as the compressed size and through SizeChanged, and
 * Deleting fires before the file is removed.
 */
using System;
using System.Data.Sql;
using System.IO;
using System.Management;
using App.Strings;

internal class VersionFile : IVersionState, IFileInfo, IFileStreamSource
{
    private FileInfo fileInfo;
    private DateTime createdUtc;
    private DateTime modifiedUtc;
    private DateTime lastWriteTimeUtc;
    private DateTime accessedUtc;
    private bool isAccessed;
    private bool isDeleted;
    /// <summary>
    /// Set once in the constructor and only handed back by Handle.
    /// </summary>
    private readonly int handle;
    private bool isValid;
    private string path;
    /// <summary>
    /// Running total of size changes made through SetVersionNumber, exposed by GetTimestamp and
    /// GetCompressedSize.
    /// </summary>
    private long timestamp;
    private bool isPinned;
    public event EventHandler<ResultEventArgs> Deleting;
    public event EventHandler<TransferEventArgs> SizeChanged;
    public string Path()
    {
        return this.path;
    }
    private void SetPath(string value)
    {
        this.path = value;
    }
    /// <summary>
    /// The timestamps held in memory start at the current time even when an existing file is opened
    /// with create false, so age and modification times count from construction and not from the
    /// disk.
    /// </summary>
    private VersionFile(int fileHandle, string filePath, bool create)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            // A null path and an empty path both raise ArgumentNullException.
            throw new ArgumentNullException();
        }
        this.handle = fileHandle;
        this.SetPath(filePath);
        this.fileInfo = new FileInfo(filePath);
        if (create)
        {
            // FileInfo.Create empties an existing file, and the stream is disposed at once so
            // later opens by path do not collide with an open handle.
            using (this.fileInfo.Create())
            {
            }
        }
        // Reloads the cached FileInfo so Length reflects the file as it stands now.
        this.fileInfo.Refresh();
        System.DateTime now = System.DateTime.UtcNow;
        this.createdUtc = now;
        this.modifiedUtc = now;
        lastWriteTimeUtc = now;
    }
    public static VersionFile Create(int fileHandle, string filePath, bool create = true)
    {
        return new VersionFile(fileHandle, filePath, create);
    }
    public bool IsValid()
    {
        return this.isValid;
    }
    /// <summary>
    /// Validity only moves one way: false to true, or true to true, is allowed, but turning it off
    /// once on throws.
    /// </summary>
    public void SetValid(bool value)
    {
        if (this.isValid && !value)
        {
            throw new InvalidOperationException(StringTable.Text153());
        }
        this.isValid = value;
    }
    public bool IsDeleted()
    {
        return this.isDeleted;
    }
    public int Handle()
    {
        return this.handle;
    }
    /// <summary>
    /// The version number is simply the file's current length in bytes.
    /// </summary>
    public long GetVersionNumber()
    {
        return this.fileInfo.Length;
    }
    public void SetVersionNumber(long value)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        using (System.IO.FileStream stream = new System.IO.FileStream(this.Path(), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
        {
            // The stored value grows by the new length minus the current length, so it holds the
            // version's whole expansion. Example: length 100, stored 0, new value 150 gives 50; a
            // second call with 150 keeps 50.
            this.SetTimestamp(this.GetTimestamp() + value - stream.Length);
            stream.SetLength(value);
            // The event carries the running total, not the new file length.
            this.OnSizeChanged(this.GetTimestamp());
        }
        MarkModified();
        // FileInfo caches its data, so without this refresh GetSize and GetVersionNumber would
        // still report the old length.
        this.fileInfo.Refresh();
    }
    public long GetTimestamp()
    {
        return this.timestamp;
    }
    public void SetTimestamp(long value)
    {
        this.timestamp = value;
    }
    internal void OnSizeChanged(long size)
    {
        if (this.SizeChanged != null)
        {
            this.SizeChanged(this, new TransferEventArgs(size, false));
        }
    }
    private void ThrowIfValid()
    {
        if (this.isValid)
        {
            throw new InvalidOperationException(StringTable.Text154());
        }
    }
    private void ThrowIfDeleted()
    {
        if (this.isDeleted)
        {
            throw new InvalidOperationException(string.Format(StringTable.Text155(), this.Path()));
        }
    }
    public void Write(byte[] buffer, int count, long offset)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        // OpenOrCreate recreates the file if it vanished, and FileShare.Read lets readers keep it
        // open during the write; writing after a seek past the end makes the file longer.
        using (System.IO.FileStream stream = new System.IO.FileStream(this.Path(), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.Read))
        {
            stream.Seek(offset, System.IO.SeekOrigin.Begin);
            stream.Write(buffer, 0, count);
            MarkModified();
        }
        // Reloads cached data so the length seen afterwards includes any growth from this write.
        this.fileInfo.Refresh();
    }
    public int Read(byte[] buffer, int count, long offset)
    {
        this.ThrowIfDeleted();
        // FileMode.Open makes a missing file throw instead of being created; a read counts as an
        // access but not as a modification.
        using (System.IO.FileStream stream = new System.IO.FileStream(this.Path(), System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.Read))
        {
            stream.Seek(offset, System.IO.SeekOrigin.Begin);
            int read = StreamHelper.ReadFully(stream, buffer, 0, count);
            this.MarkAccessed();
            return read;
        }
    }
    public void Release()
    {
    }
    public void SetAttributes(TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes attributes)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        this.fileInfo.Attributes = (System.IO.FileAttributes)attributes;
        MarkModified();
    }
    public void SetLastAccessTime(System.DateTime time)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        // ToUniversalTime treats a time of unspecified kind as local before converting it.
        this.fileInfo.LastAccessTimeUtc = time.ToUniversalTime();
        MarkModified();
    }
    public void SetLastWriteTime(System.DateTime time)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        this.fileInfo.LastWriteTimeUtc = time.ToUniversalTime();
        // Copies the time back from disk so GetModifiedDate and ToString report the same value
        // that was stored.
        lastWriteTimeUtc = this.fileInfo.LastWriteTimeUtc;
        MarkModified();
    }
    public void SetCreationTime(System.DateTime time)
    {
        this.ThrowIfDeleted();
        ThrowIfValid();
        this.fileInfo.CreationTimeUtc = time.ToUniversalTime();
        MarkModified();
    }
    public System.IO.Stream OpenRead2()
    {
        this.ThrowIfDeleted();
        // FileShare.Delete lets the file be deleted while this stream is open; the caller owns the
        // stream and must dispose it.
        System.IO.FileStream stream = new System.IO.FileStream(this.Path(), System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read | System.IO.FileShare.Delete);
        return stream;
    }
    public System.IO.Stream OpenRead()
    {
        this.ThrowIfDeleted();
        System.IO.FileStream stream = new System.IO.FileStream(this.Path(), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.Read);
        return stream;
    }
    public void SetModifiedDate(System.DateTime time)
    {
        // Only the disk time changes here; the cached time that GetModifiedDate returns stays as
        // it was, and neither the deleted nor the valid state is checked.
        System.IO.File.SetLastWriteTimeUtc(this.Path(), time);
    }
    internal bool IsPinned()
    {
        return isPinned;
    }
    internal void IsPinned(bool value)
    {
        isPinned = value;
    }
    /// <summary>
    /// Builds file metadata from the cached FileInfo, with the allocation size equal to the length.
    /// The call counts as an access.
    /// </summary>
    public FileMetadata GetFolder()
    {
        this.ThrowIfDeleted();
        FileMetadata metadata = new FileMetadata
        {
            FileSize = this.fileInfo.Length, Attributes = (TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes)this.fileInfo.Attributes, CreateTimeUtc = this.fileInfo.CreationTimeUtc, IsDirectory = false, LastAccessTimeUtc = this.fileInfo.LastAccessTimeUtc, LastWriteTimeUtc = this.fileInfo.LastWriteTimeUtc, AllocationSize = this.fileInfo.Length
        };
        this.MarkAccessed();
        return metadata;
    }
    public System.TimeSpan GetAge()
    {
        return System.DateTime.UtcNow - this.createdUtc;
    }
    public System.TimeSpan GetTimeSinceAccess()
    {
        // Before any access, the time since creation stands in, which avoids the exception
        // AccessedUtc would throw.
        if (this.isAccessed)
        {
            return System.DateTime.UtcNow - this.AccessedUtc();
        }
        return GetAge();
    }
    public System.DateTime ModifiedUtc()
    {
        return this.modifiedUtc;
    }
    public System.DateTime AccessedUtc()
    {
        if (!this.isAccessed)
        {
            throw new InvalidOperationException(StringTable.Text156());
        }
        return this.accessedUtc;
    }
    private void MarkAccessed()
    {
        this.isAccessed = true;
        this.accessedUtc = System.DateTime.UtcNow;
    }
    /// <summary>
    /// A modification is also recorded as an access, so both times are set together.
    /// </summary>
    private void MarkModified()
    {
        this.MarkAccessed();
        this.modifiedUtc = System.DateTime.UtcNow;
    }
    public System.DateTime GetModifiedDate()
    {
        return lastWriteTimeUtc;
    }
    public long GetSize()
    {
        return this.fileInfo.Length;
    }
    /// <summary>
    /// Returns the running total kept by SetVersionNumber, not a measured size.
    /// </summary>
    public long GetCompressedSize()
    {
        return this.GetTimestamp();
    }
    public System.IO.Stream OpenStream()
    {
        return this.OpenRead2();
    }
    /// <summary>
    /// The read-only flag is cleared even when keep is true. When keep is false, Deleting fires
    /// first, the file is removed, and then the object is marked deleted, so later reads and writes
    /// throw.
    /// </summary>
    public void Refresh(object sender, bool keep)
    {
        if (this.fileInfo.IsReadOnly)
        {
            // FileInfo.Delete fails on a read-only file, so the flag has to be removed before
            // deleting.
            this.fileInfo.Attributes = this.fileInfo.Attributes & ~System.IO.FileAttributes.ReadOnly;
        }
        if (!keep)
        {
            // Fires while the file still exists; the argument is always false on this path.
            this.OnDeleting(keep);
            this.fileInfo.Delete();
            this.isDeleted = true;
        }
    }
    private void OnDeleting(bool succeeded)
    {
        if (this.Deleting != null)
        {
            this.Deleting(this, new ResultEventArgs(succeeded));
        }
    }
    public override string ToString()
    {
        // Formats the path, the current length and the cached last write time.
        return string.Format(StringTable.Text157(), this.Path(), this.GetVersionNumber(), lastWriteTimeUtc);
    }
}
