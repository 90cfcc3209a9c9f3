using System;
using System.Collections.Generic;
using TorbeRo.CbfsInterface.Cbfs.Win32;

internal abstract class FolderCacheEntry
{
  /// <summary>
  /// Entries expire after ten minutes by default; setting Expiry below zero disables expiry for
  /// every entry, as the value is shared.
  /// </summary>
  private static TimeSpan expiry = TimeSpan.FromMinutes(10);
  private DateTime modifiedTime;
  private DateTime loadedTime;
  private SyncMode kind;
  private readonly object syncObject = new object();

  public abstract IEnumerator<CacheValue> EnumerateChildren(string p0, IStreamOperationFactory p1);

  public abstract bool TryGetChild(string p0, out CacheValue p1);

  public abstract void AddChild(CacheValue p0);

  public abstract void SetChildSize(string p0, long p1);

  public abstract void SetChildMetadata(string p0, FileAttributes p1, DateTime p2, DateTime p3, DateTime p4);

  public abstract void InvalidateChild(string p0);

  public abstract void SetChildLoaded(bool p0, string p1, DateTime p2);

  [Obsolete("Use CreateNewFile(INamedFsItemInformation item) instead" )]
  public abstract void AddChildFileLegacy(string p0, FileAttributes p1);

  public abstract void AddChildItem(CacheValue p0);

  public abstract void CreateChildFile(string p0, FileAttributes p1);

  public abstract CacheValue GetChild(string p0);

  public abstract void ReplaceChild(string p0, CacheValue p1);

  public abstract void RenameChild(string p0, string p1);

  public abstract void ClearChildren();

  public abstract void UpdateChildInfo(string p0, CacheValue p1, bool p2);

  public abstract bool? IsLoaded { get; }

  public abstract long GetChildSize(string p0);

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
  /// Measured in UTC, so LoadedTime must be set from UtcNow for the age to be correct.
  /// </summary>
  public TimeSpan Age
  {
    get { return DateTime.UtcNow - LoadedTime; }
  }

  /// <summary>
  /// Expired only once Age is strictly greater than Expiry; an Age exactly equal to it is still
  /// fresh.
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
