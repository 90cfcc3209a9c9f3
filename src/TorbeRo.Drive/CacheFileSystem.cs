using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Base.Encryption;
using TorbeRo.Drive.DatabaseCache;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

/// <summary>
/// The local content cache of a drive: each file written through the drive is kept as version files
/// (VersionFile) in the cache folder and uploaded when its handle is flushed.
/// </summary>
internal class CacheFileSystem : ICloudFileSystem
{
  private readonly string folder;
  private readonly Dictionary<string, CachedFileElement> files = new Dictionary<string, CachedFileElement>(StringComparer.OrdinalIgnoreCase);
  private CachedFileSystemBase owner;

  public CacheFileSystem(string folder, bool readOnly)
  {
    this.folder = folder;
    Directory.CreateDirectory(folder);
  }

  /// <summary>The working folder the cache database keeps its data files in.</summary>
  public string DatabaseSettings
  {
    get { return this.folder; }
  }

  internal CachedFileSystemBase Owner
  {
    get { return this.owner; }
  }

  /// <summary>The cached files by path.</summary>
  public IEnumerator<KeyValuePair<string, CachedFileElement>> GetFiles()
  {
    lock (this.files)
    {
      return this.files.ToList().GetEnumerator();
    }
  }

  /// <summary>The cache folder.</summary>
  public string GetFolder()
  {
    return this.folder;
  }

  /// <summary>The cached file at a path, or null.</summary>
  public CachedFileElement GetFile(string virtualPath)
  {
    lock (this.files)
    {
      CachedFileElement element;
      return this.files.TryGetValue(virtualPath, out element) ? element : null;
    }
  }

  /// <summary>A new version file of an element; its handle is the version number.</summary>
  internal VersionFile NewVersionFile(int version)
  {
    return VersionFile.Create(version, Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".si0"), true);
  }

  public void Mount(CachedFileSystemBase fileSystem)
  {
    this.owner = fileSystem;
  }

  public ITimedFile CreateFile(string path, FileAttributes attributes, FileElementInfo elementInfo = null)
  {
    var element = new CachedFileElement(this, path, attributes, elementInfo == null ? Guid.NewGuid() : elementInfo.UniqueElementFileName == null ? Guid.NewGuid() : new Guid(elementInfo.UniqueElementFileName));
    lock (this.files)
    {
      this.files[path] = element;
    }
    if (this.owner != null && this.owner.DatabaseCache != null)
    {
      this.owner.DatabaseCache.SaveFileCache(element);
    }
    return element;
  }

  private CachedFileElement Get(string path)
  {
    CachedFileElement element = this.GetFile(path);
    if (element == null)
    {
      throw ErrorFactory.FileNotFound();
    }
    return element;
  }

  public void WriteChunk(string path, byte[] buffer, int count, long offset)
  {
    this.Get(path).WriteData(buffer, count, offset);
  }

  public void WriteFile(string path, byte[] buffer, int count, long offset)
  {
    this.WriteChunk(path, buffer, count, offset);
  }

  public void SetSize(string path, long size)
  {
    this.Get(path).SetLength(size);
  }

  public void SetFileLength(string path, long size)
  {
    this.SetSize(path, size);
  }

  /// <summary>A writer for a file; a file not cached yet is cached from its remote content first.</summary>
  public IFileWriter OpenFile(string path)
  {
    CachedFileElement element = this.GetFile(path);
    if (element == null && this.owner != null)
    {
      element = (CachedFileElement)this.CreateFile(path, FileAttributes.Archive);
      element.Fill(this.owner.GetOperationCreator().OpenWriteStream(path));
    }
    return element;
  }

  /// <summary>A reader over the cached content, or null when the file is not cached.</summary>
  public IWriteStream OpenWriter(string path)
  {
    CachedFileElement element = this.GetFile(path);
    return element == null || !element.HasContent ? null : new ContentStreamWrapper(element);
  }

  public void DeleteFile(string path)
  {
    CachedFileElement element;
    lock (this.files)
    {
      if (!this.files.TryGetValue(path, out element))
      {
        return;
      }
      this.files.Remove(path);
    }
    element.Delete();
    if (this.owner != null && this.owner.DatabaseCache != null)
    {
      this.owner.DatabaseCache.RemoveFileCache(path);
    }
  }

  public void RenameFile(string oldPath, string newPath)
  {
    this.Move(oldPath, newPath, false);
  }

  /// <summary>Moves a folder: every cached file under it follows.</summary>
  public void MoveFile(string oldPath, string newPath)
  {
    this.Move(oldPath, newPath, true);
  }

  private void Move(string oldPath, string newPath, bool folder)
  {
    var moved = new List<KeyValuePair<string, string>>();
    lock (this.files)
    {
      foreach (string key in this.files.Keys.ToList())
      {
        string target = null;
        if (string.Equals(key, oldPath, StringComparison.OrdinalIgnoreCase))
        {
          target = newPath;
        }
        else if (folder && key.StartsWith(oldPath + "\\", StringComparison.OrdinalIgnoreCase))
        {
          target = newPath + key.Substring(oldPath.Length);
        }
        if (target != null)
        {
          CachedFileElement element = this.files[key];
          this.files.Remove(key);
          element.SetVirtualPath(target);
          this.files[target] = element;
          moved.Add(new KeyValuePair<string, string>(key, target));
        }
      }
    }
    if (this.owner != null && this.owner.DatabaseCache != null)
    {
      foreach (var pair in moved)
      {
        this.owner.DatabaseCache.RenameFileCache(pair.Key, pair.Value);
      }
    }
  }

  [Obsolete("This method is for beta only")]
  public void ResetCache()
  {
    lock (this.files)
    {
      this.files.Clear();
    }
    foreach (string file in Directory.GetFiles(this.folder, "*.si0"))
    {
      File.Delete(file);
    }
  }
}

/// <summary>A file of the content cache; its data lives in its current version file.</summary>
internal class CachedFileElement : ITimedFile
{
  private readonly CacheFileSystem cache;
  private readonly Guid id;
  private readonly DateTime created = DateTime.UtcNow;
  private readonly List<VersionFile> versions = new List<VersionFile>();
  private string virtualPath;
  private FileAttributes attributes;
  private bool changed;
  private FileMetadata uploaded;
  private int nextVersion;

  public event EventHandler<TransferEventArgs> Transferred;

  public CachedFileElement(CacheFileSystem cache, string virtualPath, FileAttributes attributes, Guid id)
  {
    this.cache = cache;
    this.virtualPath = virtualPath;
    this.attributes = attributes;
    this.id = id;
  }

  /// <summary>Where the element's data lies: &lt;file cache directory&gt;\&lt;drive folder&gt;\&lt;id&gt;.</summary>
  public string CacheFolder
  {
    get { return Path.Combine(this.cache.GetFolder(), this.GetKey()); }
  }

  public bool HasContent
  {
    get { return this.Current != null; }
  }

  private VersionFile Current
  {
    get
    {
      lock (this.versions)
      {
        return this.versions.Count == 0 ? null : this.versions[this.versions.Count - 1];
      }
    }
  }

  public string GetVirtualPath()
  {
    return this.virtualPath;
  }

  internal void SetVirtualPath(string value)
  {
    this.virtualPath = value;
  }

  public Guid GetId()
  {
    return this.id;
  }

  /// <summary>The id as text: the element's key in the cache database.</summary>
  public string GetKey()
  {
    return this.id.ToString();
  }

  /// <summary>Adds a version restored from the cache database, the index-th of the element.</summary>
  public VersionFile RestoreVersion(int version, string fileName, int index, bool create)
  {
    VersionFile file = VersionFile.Create(version, fileName, create);
    this.AddVersion(file);
    return file;
  }

  /// <summary>The version kept in a data file, or null.</summary>
  public VersionFile FindVersion(string fileName)
  {
    lock (this.versions)
    {
      return this.versions.FirstOrDefault(v => string.Equals(v.Path(), fileName, StringComparison.OrdinalIgnoreCase));
    }
  }

  private void AddVersion(VersionFile file)
  {
    file.Deleting += this.OnVersionDeleting;
    lock (this.versions)
    {
      this.versions.Add(file);
      this.nextVersion = Math.Max(this.nextVersion, file.Handle() + 1);
    }
  }

  /// <summary>An uploaded version leaves the cache; its metadata is kept for the listing.</summary>
  private void OnVersionDeleting(object sender, ResultEventArgs e)
  {
    var file = (VersionFile)sender;
    FileMetadata metadata = file.GetFolder();
    metadata.Attributes = this.attributes;
    lock (this.versions)
    {
      if (this.versions.Count > 0 && this.versions[this.versions.Count - 1] == file)
      {
        this.uploaded = metadata;
      }
      this.versions.Remove(file);
    }
  }

  private VersionFile Writable()
  {
    VersionFile current = this.Current;
    if (current == null && this.uploaded != null && this.cache.Owner != null)
    {
      // The content left the cache after its upload: it is read back before it is changed.
      this.Fill(this.cache.Owner.GetOperationCreator().OpenWriteStream(this.virtualPath));
      current = this.Current;
    }
    if (current == null || !this.changed)
    {
      VersionFile next = this.cache.NewVersionFile(this.nextVersion);
      if (current != null)
      {
        using (Stream source = current.OpenRead2())
        {
          byte[] buffer = new byte[65536];
          int read;
          long offset = 0;
          while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
          {
            next.Write(buffer, read, offset);
            offset += read;
          }
        }
      }
      this.AddVersion(next);
      this.changed = true;
      current = next;
    }
    return current;
  }

  /// <summary>Fills the cache from a remote reader.</summary>
  internal void Fill(IWriteStream source)
  {
    VersionFile file = this.cache.NewVersionFile(this.nextVersion);
    byte[] buffer = new byte[65536];
    long offset = 0;
    using (source)
    {
      int read;
      while ((read = source.WriteBlock(buffer, buffer.Length, offset)) > 0)
      {
        file.Write(buffer, read, offset);
        offset += read;
      }
    }
    this.AddVersion(file);
  }

  /// <summary>Reads the cached content; once the version has left the cache after its upload, the storage is read.</summary>
  public int Read(byte[] buffer, int count, long position)
  {
    VersionFile current = this.Current;
    try
    {
      if (current != null)
      {
        return current.Read(buffer, count, position);
      }
    }
    catch (Exception) when (this.FindVersion(current.Path()) == null)
    {
      // The version was deleted after its upload while it was read.
    }
    if (this.cache.Owner == null)
    {
      return 0;
    }
    using (IWriteStream source = this.cache.Owner.GetOperationCreator().OpenWriteStream(this.virtualPath))
    {
      return source.WriteBlock(buffer, count, position);
    }
  }

  /// <summary>Writes into the version being changed; growth of the data is reported as not yet transferred.</summary>
  public void WriteData(byte[] buffer, int count, long offset)
  {
    VersionFile file = this.Writable();
    long before = file.GetSize();
    file.Write(buffer, count, offset);
    long grown = file.GetSize() - before;
    if (grown > 0)
    {
      this.Transferred?.Invoke(this, new TransferEventArgs(grown, false));
    }
  }

  public void SetLength(long length)
  {
    VersionFile file = this.Writable();
    long before = file.GetSize();
    file.SetVersionNumber(length);
    if (length != before)
    {
      this.Transferred?.Invoke(this, new TransferEventArgs(length - before, false));
    }
  }

  /// <summary>Uploads the changed content.</summary>
  public void Flush()
  {
    if (!this.changed)
    {
      return;
    }
    this.changed = false;
    VersionFile current = this.Current;
    if (this.cache.Owner != null && current != null)
    {
      if (this.cache.Owner.DatabaseCache != null)
      {
        this.cache.Owner.DatabaseCache.SaveFileVersionCache(this.GetKey(), current);
      }
      this.cache.Owner.ReportUpload(this.virtualPath, current);
    }
  }

  public void Close()
  {
    this.Flush();
  }

  public void SetTimes(FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
  {
    if (attributes != 0)
    {
      this.attributes = attributes;
    }
  }

  internal void Delete()
  {
    lock (this.versions)
    {
      foreach (VersionFile file in this.versions)
      {
        if (File.Exists(file.Path()))
        {
          File.Delete(file.Path());
        }
      }
      this.versions.Clear();
    }
  }

  public FileMetadata GetMetadata()
  {
    VersionFile current = this.Current;
    try
    {
      if (current != null)
      {
        FileMetadata metadata = current.GetFolder();
        metadata.Attributes = this.attributes;
        return metadata;
      }
    }
    catch (Exception) when (this.FindVersion(current.Path()) == null)
    {
      // The version left the cache while it was read: its metadata was kept as uploaded.
    }
    if (this.uploaded != null)
    {
      return this.uploaded;
    }
    return new FileMetadata { Attributes = this.attributes, CreationTime = this.created, LastAccessTime = this.created, LastWriteTime = this.created };
  }

  public string GetName()
  {
    return this.virtualPath.Substring(this.virtualPath.LastIndexOf('\\') + 1);
  }

  public TimeSpan GetElapsed()
  {
    return DateTime.UtcNow - this.created;
  }

  public TimeSpan GetTimeout()
  {
    return FolderCacheEntry.Expiry;
  }
}

/// <summary>Reads a remote file by byte range, for a file the cache does not hold.</summary>
internal class CacheStreamReader : IWriteStream
{
  private readonly CloudConnection connection;
  private readonly string remotePath;
  private readonly bool decompress;
  private readonly int bufferSize;
  private EncryptionSettings encryption;

  public CacheStreamReader(CloudConnection connection, string remotePath, bool decompress, int bufferSize)
  {
    this.connection = connection;
    this.remotePath = remotePath;
    this.decompress = decompress;
    this.bufferSize = bufferSize;
  }

  /// <summary>Sets the encryption the content was uploaded with.</summary>
  public void SetEncryption(EncryptionSettings settings)
  {
    this.encryption = settings;
  }

  public int WriteBlock(byte[] buffer, int count, long offset)
  {
    FileSource file = this.connection.a(this.remotePath);
    if (!file.cR() || offset >= file.Length)
    {
      return 0;
    }
    using (Stream stream = ((Ks)file).cp(offset, count, null, false))
    {
      return StreamHelper.ReadFully(stream, buffer, 0, count);
    }
  }

  public void Dispose()
  {
  }
}
