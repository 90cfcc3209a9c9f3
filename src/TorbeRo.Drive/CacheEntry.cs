/*
 * Caches the children of one folder for one listing mask, keyed by name without regard to case.
 * EnumerateChildren lists the folder remotely through the factory's operation when it was never
 * listed or the listing expired, and then filters the children with the mask turned into a regex.
 * The other members change entries only locally, under SyncObject. A null value marks a name known
 * to be absent; enumeration and IsLoaded skip it. A reload keeps locally created items and cached
 * files with content, so local work survives a remote listing.
 */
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
  /// <summary>
  /// Passed to RunAndWait as the limit for one listing operation.
  /// </summary>
  private const int ListTimeout = 18000000;
  /// <summary>
  /// OrdinalIgnoreCase makes "A.txt" and "a.txt" share one entry.
  /// </summary>
  private readonly Dictionary<string, CacheValue> children = new Dictionary<string, CacheValue>(StringComparer.OrdinalIgnoreCase);
  private readonly string mask;
  private readonly SyncMode syncMode;
  /// <summary>
  /// Starts as given by the constructor; ClearChildren sets it back to false, so the next
  /// enumeration reloads.
  /// </summary>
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
  public override IEnumerator<CacheValue> EnumerateChildren(string mask, IStreamOperationFactory factory)
  {
    lock (this.SyncObject)
    {
      if (!this.listed || this.IsExpired)
      {
        this.Load(factory);
      }
      Regex filter = ToRegex(mask);
      // The matches are copied to a list inside the lock, so later changes to the dictionary do
      // not disturb the enumerator returned to the caller.
      return this.children.Values.Where(v => v != null && filter.IsMatch(v.GetName())).ToList().GetEnumerator();
    }
  }

  private void Load(IStreamOperationFactory factory)
  {
    var found = new List<CacheValue>();
    INotifyingOperation operation = factory.CreateStreamOperation(this.DirectoryPath, this.mask);
    // Each result the operation reports through its state-changed event is collected into found.
    EventHandler<RequestEventArgs> handler = (sender, e) => found.Add(e.Result());
    operation.AddStateChanged(handler);
    try
    {
      // On failure the exception is thrown before the dictionary is cleared, so the old children
      // stay cached.
      if (!MountRegistry.GetMounter().RunAndWait(operation, ListTimeout, null))
      {
        throw ErrorFactory.M();
      }
    }
    finally
    {
      // The handler is detached even when the run throws, so the operation keeps no reference to
      // this entry.
      operation.RemoveStateChanged(handler);
    }
    // Items created here and not yet on the storage stay listed; a cached file with content not
    // uploaded yet is listed over the storage's older copy.
    var local = this.children.Where(p => p.Value is ListedItem || p.Value is CachedFileElement).ToList();
    this.children.Clear();
    foreach (CacheValue value in found)
    {
      // On a duplicate name the later result wins; null markers from earlier are dropped by the
      // Clear.
      this.children[value.GetName()] = value;
    }
    foreach (var pair in local)
    {
      var cached = pair.Value as CachedFileElement;
      // A local ListedItem such as "new.txt" is kept only when the listing lacks its name. A
      // CachedFileElement with content replaces a listed item of the same name, and one without
      // content yields to it.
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
    // An empty mask, "*" and "*.*" match every name.
    if (string.IsNullOrEmpty(mask) || mask == "*" || mask == "*.*")
    {
      return new Regex(".*");
    }
    // For "*.txt", Escape gives "\*\.txt", and the replacements turn it into "^.*\.txt$"; "?"
    // matches one character.
    return new Regex("^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
  }

  public override bool TryGetChild(string name, out CacheValue child)
  {
    lock (this.SyncObject)
    {
      return this.children.TryGetValue(name, out child);
    }
  }

  public override void AddChild(CacheValue child)
  {
    lock (this.SyncObject)
    {
      this.children[child.GetName()] = child;
    }
  }

  public override void AddChildItem(CacheValue child)
  {
    this.AddChild(child);
  }

  public override void SetChildSize(string name, long size)
  {
    // An absent name or a null marker is ignored; otherwise both Size and StoredSize take the new
    // value.
    CacheValue child = this.GetChild(name);
    if (child != null)
    {
      child.GetMetadata().Size = size;
      child.GetMetadata().StoredSize = size;
    }
  }

  public override void SetChildMetadata(string name, FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
  {
    CacheValue child = this.GetChild(name);
    if (child == null)
    {
      return;
    }
    FileMetadata metadata = child.GetMetadata();
    // Zero attributes and DateTime.MinValue mean the value is left unchanged.
    if (attributes != 0)
    {
      metadata.Attributes = attributes;
    }
    if (creationTime != DateTime.MinValue)
    {
      metadata.CreationTime = creationTime;
    }
    if (lastAccessTime != DateTime.MinValue)
    {
      metadata.LastAccessTime = lastAccessTime;
    }
    if (lastWriteTime != DateTime.MinValue)
    {
      metadata.LastWriteTime = lastWriteTime;
    }
  }

  public override void InvalidateChild(string name)
  {
    lock (this.SyncObject)
    {
      this.children.Remove(name);
    }
  }

  /// <summary>Records that the name is known at the given time; with loaded true and no item, it is known to be absent.</summary>
  public override void SetChildLoaded(bool loaded, string name, DateTime modifiedTime)
  {
    lock (this.SyncObject)
    {
      // A null marker is added only when the name is missing, so an existing item is never
      // overwritten. Passing false removes only a marker, and ModifiedTime is set in every case.
      if (loaded && !this.children.ContainsKey(name))
      {
        this.children[name] = null;
      }
      else if (!loaded && this.children.ContainsKey(name) && this.children[name] == null)
      {
        this.children.Remove(name);
      }
      this.ModifiedTime = modifiedTime;
    }
  }

  public override void AddChildFileLegacy(string name, FileAttributes attributes)
  {
    this.CreateChildFile(name, attributes);
  }

  public override void CreateChildFile(string name, FileAttributes attributes)
  {
    DateTime now = DateTime.UtcNow;
    var metadata = new FileMetadata
    {
      Folder = (attributes & FileAttributes.Directory) != 0,
      Attributes = attributes,
      CreationTime = now,
      LastAccessTime = now,
      LastWriteTime = now
    };
    // As a ListedItem it survives a reload that does not list it yet.
    this.AddChild(new ListedItem(metadata, name));
  }

  public override CacheValue GetChild(string name)
  {
    CacheValue value;
    this.TryGetChild(name, out value);
    return value;
  }

  public override void ReplaceChild(string name, CacheValue child)
  {
    lock (this.SyncObject)
    {
      this.children[name] = child;
    }
  }

  public override void RenameChild(string oldName, string newName)
  {
    lock (this.SyncObject)
    {
      CacheValue value;
      if (!this.children.TryGetValue(oldName, out value))
      {
        return;
      }
      this.children.Remove(oldName);
      // The item under the new name is a ListedItem sharing the old metadata, and a marker stays a
      // marker; any entry already under newName is replaced.
      this.children[newName] = value == null ? null : new ListedItem(value.GetMetadata(), newName);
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
  public override void UpdateChildInfo(string name, CacheValue child, bool completed)
  {
    // With a null child the current entry stays as it is.
    if (child != null)
    {
      this.ReplaceChild(name, child);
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
          // Null means unknown; true means no child other than null markers.
          return null;
        }
        return !this.children.Values.Any(v => v != null);
      }
    }
  }

  public override long GetChildSize(string name)
  {
    CacheValue child = this.GetChild(name);
    // An absent name or a null marker reads as size 0.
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
