using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorbeRo.CbfsInterface.Cbfs.Win32;

/// <summary>
/// The cached listing of one folder for one mask. A child name mapped to null is known to be absent.
/// </summary>
internal class CacheEntry : FolderCacheEntry
{
  private const int ListTimeout = 18000000;
  private readonly Dictionary<string, CacheValue> children = new Dictionary<string, CacheValue>(StringComparer.OrdinalIgnoreCase);
  private readonly string mask;
  private readonly SyncMode syncMode;
  private bool listed;

  public CacheEntry(string directoryPath, string mask, SyncMode syncMode, bool listed)
  {
    this.DirectoryPath = directoryPath;
    this.mask = mask;
    this.syncMode = syncMode;
    this.listed = listed;
    this.LoadedTime = DateTime.UtcNow;
  }

  public string DirectoryPath { get; set; }

  public SyncMode SyncMode
  {
    get { return this.syncMode; }
  }

  /// <summary>Lists the folder remotely when its listing is missing or expired, then yields the children matching the mask.</summary>
  public override IEnumerator<CacheValue> EnumerateChildren(string p0, IStreamOperationFactory p1)
  {
    lock (this.SyncObject)
    {
      if (!this.listed || this.IsExpired)
      {
        this.Load(p1);
      }
      Regex filter = ToRegex(p0);
      return this.children.Values.Where(v => v != null && filter.IsMatch(v.GetName())).ToList().GetEnumerator();
    }
  }

  private void Load(IStreamOperationFactory factory)
  {
    var found = new List<CacheValue>();
    INotifyingOperation operation = factory.CreateStreamOperation(this.DirectoryPath, this.mask);
    EventHandler<RequestEventArgs> handler = (sender, e) => found.Add(e.Result());
    operation.AddStateChanged(handler);
    try
    {
      if (!MountRegistry.GetMounter().RunAndWait(operation, ListTimeout, null))
      {
        throw ErrorFactory.M();
      }
    }
    finally
    {
      operation.RemoveStateChanged(handler);
    }
    // Items created here and not yet on the storage stay listed; a cached file with content not
    // uploaded yet is listed over the storage's older copy.
    var local = this.children.Where(p => p.Value is ListedItem || p.Value is CachedFileElement).ToList();
    this.children.Clear();
    foreach (CacheValue value in found)
    {
      this.children[value.GetName()] = value;
    }
    foreach (var pair in local)
    {
      var cached = pair.Value as CachedFileElement;
      if (!this.children.ContainsKey(pair.Key) || (cached != null && cached.HasContent))
      {
        this.children[pair.Key] = pair.Value;
      }
    }
    this.listed = true;
    this.LoadedTime = DateTime.UtcNow;
  }

  private static Regex ToRegex(string mask)
  {
    if (string.IsNullOrEmpty(mask) || mask == "*" || mask == "*.*")
    {
      return new Regex(".*");
    }
    return new Regex("^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
  }

  public override bool TryGetChild(string p0, out CacheValue p1)
  {
    lock (this.SyncObject)
    {
      return this.children.TryGetValue(p0, out p1);
    }
  }

  public override void AddChild(CacheValue p0)
  {
    lock (this.SyncObject)
    {
      this.children[p0.GetName()] = p0;
    }
  }

  public override void AddChildItem(CacheValue p0)
  {
    this.AddChild(p0);
  }

  public override void SetChildSize(string p0, long p1)
  {
    CacheValue child = this.GetChild(p0);
    if (child != null)
    {
      child.GetMetadata().Size = p1;
      child.GetMetadata().StoredSize = p1;
    }
  }

  public override void SetChildMetadata(string p0, FileAttributes p1, DateTime p2, DateTime p3, DateTime p4)
  {
    CacheValue child = this.GetChild(p0);
    if (child == null)
    {
      return;
    }
    FileMetadata metadata = child.GetMetadata();
    if (p1 != 0)
    {
      metadata.Attributes = p1;
    }
    if (p2 != DateTime.MinValue)
    {
      metadata.CreationTime = p2;
    }
    if (p3 != DateTime.MinValue)
    {
      metadata.LastAccessTime = p3;
    }
    if (p4 != DateTime.MinValue)
    {
      metadata.LastWriteTime = p4;
    }
  }

  public override void InvalidateChild(string p0)
  {
    lock (this.SyncObject)
    {
      this.children.Remove(p0);
    }
  }

  /// <summary>Records that the name is known at the given time; with loaded true and no item, it is known to be absent.</summary>
  public override void SetChildLoaded(bool p0, string p1, DateTime p2)
  {
    lock (this.SyncObject)
    {
      if (p0 && !this.children.ContainsKey(p1))
      {
        this.children[p1] = null;
      }
      else if (!p0 && this.children.ContainsKey(p1) && this.children[p1] == null)
      {
        this.children.Remove(p1);
      }
      this.ModifiedTime = p2;
    }
  }

  public override void AddChildFileLegacy(string p0, FileAttributes p1)
  {
    this.CreateChildFile(p0, p1);
  }

  public override void CreateChildFile(string p0, FileAttributes p1)
  {
    DateTime now = DateTime.UtcNow;
    var metadata = new FileMetadata
    {
      Folder = (p1 & FileAttributes.Directory) != 0,
      Attributes = p1,
      CreationTime = now,
      LastAccessTime = now,
      LastWriteTime = now
    };
    this.AddChild(new ListedItem(metadata, p0));
  }

  public override CacheValue GetChild(string p0)
  {
    CacheValue value;
    this.TryGetChild(p0, out value);
    return value;
  }

  public override void ReplaceChild(string p0, CacheValue p1)
  {
    lock (this.SyncObject)
    {
      this.children[p0] = p1;
    }
  }

  public override void RenameChild(string p0, string p1)
  {
    lock (this.SyncObject)
    {
      CacheValue value;
      if (!this.children.TryGetValue(p0, out value))
      {
        return;
      }
      this.children.Remove(p0);
      this.children[p1] = value == null ? null : new ListedItem(value.GetMetadata(), p1);
    }
  }

  public override void ClearChildren()
  {
    lock (this.SyncObject)
    {
      this.children.Clear();
      this.listed = false;
    }
  }

  /// <summary>Replaces the child with a new item when one is given; a finished upload keeps the cached item.</summary>
  public override void UpdateChildInfo(string p0, CacheValue p1, bool p2)
  {
    if (p1 != null)
    {
      this.ReplaceChild(p0, p1);
    }
  }

  /// <summary>Whether the folder is empty, when a current listing tells.</summary>
  public override bool? IsLoaded
  {
    get
    {
      lock (this.SyncObject)
      {
        if (!this.listed || this.IsExpired)
        {
          return null;
        }
        return !this.children.Values.Any(v => v != null);
      }
    }
  }

  public override long GetChildSize(string p0)
  {
    CacheValue child = this.GetChild(p0);
    return child == null ? 0L : child.GetMetadata().Size;
  }
}

/// <summary>A listed item made from metadata and a name.</summary>
internal class ListedItem : CacheValue
{
  private readonly FileMetadata metadata;
  private readonly string name;

  public ListedItem(FileMetadata metadata, string name)
  {
    this.metadata = metadata;
    this.name = name;
  }

  public FileMetadata GetMetadata()
  {
    return this.metadata;
  }

  public string GetName()
  {
    return this.name;
  }

  public override string ToString()
  {
    return this.name;
  }
}
