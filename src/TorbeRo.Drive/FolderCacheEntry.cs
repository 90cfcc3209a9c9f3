/*
 * Base for a cached folder listing. Subclasses store and edit the child items, while this class
 * tracks load and modification times and decides expiry from a timeout shared by every entry.
 */
using System;
using System.Collections.Generic;
using TorbeRo.CbfsInterface.Cbfs.Win32;

internal abstract class FolderCacheEntry
{
  /// <summary>
  /// Static, so changing Expiry affects all entries at once; a negative value turns expiry off.
  /// </summary>
  private static TimeSpan expiry = TimeSpan.FromMinutes(10);
  private DateTime modifiedTime;
  private DateTime loadedTime;
  private SyncMode kind;
  private readonly object syncObject = new object();

  public abstract IEnumerator<CacheValue> EnumerateChildren(string mask, IStreamOperationFactory factory);

  public abstract bool TryGetChild(string name, out CacheValue child);

  public abstract void AddChild(CacheValue child);

  public abstract void SetChildSize(string name, long size);

  public abstract void SetChildMetadata(string name, FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime);

  public abstract void InvalidateChild(string name);

  public abstract void SetChildLoaded(bool loaded, string name, DateTime modifiedTime);

  [Obsolete("Use CreateNewFile(INamedFsItemInformation item) instead" )]
  public abstract void AddChildFileLegacy(string name, FileAttributes attributes);

  public abstract void AddChildItem(CacheValue child);

  public abstract void CreateChildFile(string name, FileAttributes attributes);

  public abstract CacheValue GetChild(string name);

  public abstract void ReplaceChild(string name, CacheValue child);

  public abstract void RenameChild(string oldName, string newName);

  public abstract void ClearChildren();

  public abstract void UpdateChildInfo(string name, CacheValue child, bool completed);

  /// <summary>
  /// Null means the loaded state is unknown; CachedFileSystemBase then asks the remote side through
  /// IsItemCached.
  /// </summary>
  public abstract bool? IsLoaded { get; }

  public abstract long GetChildSize(string name);

  public static TimeSpan Expiry
  {
    get { return expiry; }
    set { expiry = value; }
  }

  public DateTime ModifiedTime
  {
    get { return modifiedTime; }
    set { modifiedTime = value; }
  }

  public DateTime LoadedTime
  {
    get { return loadedTime; }
    protected set { loadedTime = value; }
  }

  /// <summary>
  /// Measured from LoadedTime against the UTC clock, so LoadedTime must be set in UTC.
  /// </summary>
  public TimeSpan Age
  {
    get { return DateTime.UtcNow - LoadedTime; }
  }

  /// <summary>
  /// With the default ten minutes, a listing loaded eleven minutes ago is expired and one loaded
  /// nine minutes ago is not.
  /// </summary>
  public bool IsExpired
  {
    get
    {
      if (Expiry < TimeSpan.Zero)
      {
        return false;
      }
      return Age > Expiry;
    }
  }

  /// <summary>
  /// A per-entry lock object, separate from the file system's SyncLock.
  /// </summary>
  internal object SyncObject
  {
    get { return syncObject; }
  }

  public SyncMode Kind
  {
    get { return kind; }
    protected set { kind = value; }
  }
}
