/*
 * Keeps an in-memory cache of folder listings in step with a remote cloud drive. Each public
 * operation splits a path into parent and name and looks up the parent's listing in Store under a
 * key named StringTable.Text181. It then either answers from that listing, or runs a remote
 * operation from an abstract factory through the mounter, waits for it, and updates the listing
 * afterwards. Store access is wrapped in SyncLock, and subclasses supply the factories.
 */
using System;
using System.Collections.Generic;
using App.Strings;
using TorbeRo.CbfsInterface.Cbfs.Win32;
using TorbeRo.Drive.DatabaseCache;

// ReSharper disable RedundantToStringCall

internal abstract class CachedFileSystemBase
{
  /// <summary>
  /// Guards reads and writes of Store and the listings it returns; Monitor locks are reentrant, so
  /// the nested lock in CreateFolder does not deadlock.
  /// </summary>
  protected readonly object SyncLock = new object();

  internal ICloudFileSystem FileSystem;

  public readonly IDatabaseCache DatabaseCache;

  protected ILogStore Store;

  protected abstract IStreamOperationFactory GetOperationScope();

  protected abstract IOperationFactory GetFetchFactory();

  protected abstract IDeleteOperationFactory GetDeleteFactory();

  public abstract IUploadFactory GetUploadFactory();

  public abstract IDownloadFactory GetReadFactory();

  public abstract IFolderCreateFactory GetEmptyFolderFactory();

  public abstract IWriteStreamProvider GetOperationCreator();

  protected abstract IProgressOperationFactory GetFolderListingFactory();

  protected abstract IOperationFactoryProvider GetMoveFactory();

  /// <summary>
  /// The null checks run in order, so a missing database cache is reported before a missing store,
  /// and fileSystem is not checked. Mount and SetFolderManager receive this before any derived
  /// constructor body has run.
  /// </summary>
  protected CachedFileSystemBase(ILogStore store, ICloudFileSystem fileSystem, IDatabaseCache databaseCache)
  {
    if ( databaseCache == null )
    {
      throw new ArgumentNullException(StringTable.Text179());
    }
    this.DatabaseCache = databaseCache;
    if ( store == null )
    {
      throw new ArgumentNullException(StringTable.Text180());
    }
    this.Store = store;
    this.FileSystem = fileSystem;
    this.FileSystem.Mount(this);
    this.DatabaseCache.SetFolderManager(this);
  }


  /// <summary>
  ///   Lists the specified source.
  /// </summary>
  /// <param name="folderPath">Folder to list</param>
  /// <param name="mask">Name or wildcard mask.</param>
  public IEnumerator<CacheValue> EnumerateItems(string folderPath, string mask)
  {
    // A mask without * or ? names one item, so it is resolved through GetItem and returned as an
    // empty or one-item enumerator.
    if (mask.IndexOfAny(new[] {'*', '?'}) == -1)
    {
      var item = this.GetItem(PathBuilder.a(folderPath, mask), null);
      if (item == null)
      {
        return new List<CacheValue>(0).GetEnumerator();
      }
      return SingleValue<CacheValue>.Single(item);
    }
    var scope = this.GetOperationScope();
    var key = new CacheKey(folderPath, mask);
    lock (SyncLock)
    {
      // Lookup order is an entry cached for this exact mask, then the folder's full listing, then
      // Store.Query. For mask *.txt in a folder whose full listing is cached, the second lookup
      // answers.
      var entry = Store.Lookup(key);
      if ( entry != null )
      {
        return entry.EnumerateChildren(mask, scope);
      }
      var folderKey = new CacheKey(folderPath, StringTable.Text181);
      // Skipped when the mask is itself the Text181 name, since the first lookup already used that
      // key.
      if ( mask != StringTable.Text181 )
      {
        entry = Store.Lookup(folderKey);
        if ( entry != null )
        {
          return entry.EnumerateChildren(mask, scope);
        }
      }
      entry = Store.Query(folderPath, mask, SyncMode.Disabled);
      return entry.EnumerateChildren(mask, scope);
    }
  }


  public CacheValue GetItem(string path, CancellationHandle handle)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var key = new CacheKey(parentPath, StringTable.Text181);
    lock (SyncLock)
    {
      // When the parent's full listing already holds the name, the cached item is returned and no
      // remote call is made.
      var entry = Store.Lookup(key);
      if (entry != null && entry.TryGetChild(name, out var cached))
      {
        return cached;
      }
    }
    CacheValue result = null;
    FileMetadata fetchedItem = null;
    // SyncLock is not held during the remote fetch, so other cache calls can proceed while it
    // waits.
    var fetchFactory = this.GetFetchFactory();
    var fetchOperation = fetchFactory.CreateOperation(path);
    // Declared before assignment so the lambda can unsubscribe itself after the first completion.
    EventHandler<RequestEventArgs> completionHandler = null;
    completionHandler = (sender, e) =>
    {
      fetchedItem = e.Result().GetMetadata();
      fetchOperation.RemoveFinished(completionHandler);
    };
    fetchOperation.AddFinished(completionHandler);
    const int timeout = 18000000;
    // A false result or missing metadata leaves result null and the cache untouched;
    // EnumerateItems turns null into an empty enumerator.
    if (MountRegistry.GetMounter().RunAndWait(fetchOperation, timeout, handle))
    {
      if (fetchedItem != null)
      {
        result = new ListedItem(fetchedItem, name);
        lock (SyncLock)
        {
          // The parent is looked up again because the lock was released during the fetch; if it is
          // still absent, Query supplies the entry the new item is added to.
          var entry = Store.Lookup(key);
          if (entry != null)
          {
            entry.AddChild(result);
          }
          else
          {
            entry = Store.Query(parentPath, StringTable.Text181, SyncMode.Disabled);
            entry.AddChild(result);
          }
        }
      }
    }
    else
    {
      result = null;
    }
    return result;
  }


  /// <summary>
  /// Creates a folder in the cache and, when the drive can create empty items, remotely first. Throws
  /// when a folder entry already exists at the path or the parent already lists a child with this
  /// name.
  /// </summary>
  public void CreateFolder(string path, FileAttributes attributes, CancellationHandle handle)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var parentKey = new CacheKey(parentPath, StringTable.Text181);
    var itemKey = new CacheKey(path, StringTable.Text181);
    var folderFactory = this.GetEmptyFolderFactory();
    lock (SyncLock)
    {
      if (Store.Lookup(itemKey) != null)
      {
        throw ErrorFactory.j();
      }
      var entry = Store.Lookup(parentKey);
      if (entry == null)
      {
        entry = Store.Query(parentPath, StringTable.Text181, SyncMode.Disabled);
      }
      if (entry.TryGetChild(name, out var existing) && existing != null)
      {
        throw ErrorFactory.j();
      }
      // Without remote support the folder exists only in the cache; its own entry is registered with
      // sync enabled.
      if (folderFactory == null)
      {
        entry.CreateChildFile(name, attributes);
        Store.Query(path, StringTable.Text181, SyncMode.Enabled);
      }
      else
      {
        // The remote create runs while SyncLock is held, so other cache operations wait for it; on
        // failure ErrorFactory.M is thrown and the cache is left unchanged.
        IOperation operation = folderFactory.CreateNewFolder(path, null);
        const int timeout = 30000;
        if (MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
        {
          lock (SyncLock)
          {
            entry.CreateChildFile(name, attributes);
            // Unlike the local-only branch, the folder's own entry is registered with
            // SyncMode.Automatic.
            Store.Query(path, StringTable.Text181, SyncMode.Automatic);
          }
        }
        else
        {
          throw ErrorFactory.M();
        }
      }
    }
  }

  /// <summary>
  /// Adds a file to its parent listing without a remote call. When the parent listing is absent,
  /// Query supplies one and the file is added without the duplicate check; otherwise an existing
  /// child of the same name throws ErrorFactory.J.
  /// </summary>
  public void AddFileEntry(string path, FileAttributes attributes, FileElementInfo elementInfo = null)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var key = new CacheKey(parentPath, StringTable.Text181);
    FolderCacheEntry entry = null;
    lock (SyncLock)
    {
      entry = Store.Lookup(key);
      if (entry == null)
      {
        var createdEntry = Store.Query(parentPath, StringTable.Text181, SyncMode.Disabled);
        var createdFile = this.FileSystem.CreateFile(path, attributes, elementInfo);
        createdEntry.AddChildItem(createdFile);
        return;
      }
      if (entry.TryGetChild(name, out var existing) && existing != null)
      {
        throw ErrorFactory.J();
      }
      var file = this.FileSystem.CreateFile(path, attributes, elementInfo);
      entry.AddChildItem(file);
    }
  }

  /// <summary>
  /// Both open calls pass straight to FileSystem without touching Store or SyncLock.
  /// </summary>
  public IFileWriter GetFileItem(string path)
  {
    return FileSystem.OpenFile(path);
  }

  public IWriteStream OpenStream(string path)
  {
    return FileSystem.OpenWriter(path);
  }

  public void DeleteFile(string path, CancellationHandle handle)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var key = new CacheKey(parentPath, StringTable.Text181);
    // CreateFileDelete reserves the quota for the item's cached size before the request is sent.
    var operation = this.GetDeleteFactory().CreateFileDelete(path, null);
    const int timeout = 18000000;
    // The remote delete must succeed before any cache change; on failure ErrorFactory.M is thrown
    // and the listing still holds the file.
    if (!MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
    {
      throw ErrorFactory.M();
    }
    lock (SyncLock)
    {
      var folderEntry = Store.Lookup(key);
      // The size is read while the listing still holds the child.
      if (this is CachedOperationFactory && folderEntry != null)
      {
        var itemName = PathSplitter.B(path, '\\');
        // The sign is flipped, so a cached size of 4096 is passed as -4096.
        var size = folderEntry.GetChildSize(itemName) * -1L;
        ((CachedOperationFactory) this).ReleaseQuota(size);
      }
      if (folderEntry != null)
      {
        // The child is invalidated, then marked loaded with the current UTC time as its modified
        // time.
        folderEntry.InvalidateChild(name);
      }
      if (folderEntry != null)
      {
        folderEntry.SetChildLoaded(true, name, DateTime.UtcNow);
      }
    }
    // Runs outside SyncLock, after the listing has been updated.
    this.FileSystem.DeleteFile(path);
  }

  public void DeleteFolder(string path, CancellationHandle handle)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var itemKey = new CacheKey(path, StringTable.Text181);
    var parentKey = new CacheKey(parentPath, StringTable.Text181);
    var operation = this.GetDeleteFactory().CreateFolderDelete(path, null);
    const int timeout = 18000000;
    if (MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
    {
      lock (SyncLock)
      {
        // The deleted folder's own listing key goes to Store.Append, then the parent drops the
        // child the same way DeleteFile does.
        Store.Append(itemKey);
        var parentEntry = Store.Lookup(parentKey);
        if (parentEntry != null)
        {
          parentEntry.InvalidateChild(name);
          parentEntry.SetChildLoaded(true, name, DateTime.UtcNow);
        }
      }
    }
    else
    {
      throw ErrorFactory.M();
    }
  }

  /// <summary>
  /// Answers from the folder's own entry when its IsLoaded is known; otherwise runs a remote check
  /// and returns the flag delivered by its DataReceived event.
  /// </summary>
  public bool IsItemCached(string path, CancellationHandle handle)
  {
    var key = new CacheKey(path, StringTable.Text181);
    lock (SyncLock)
    {
      var entry = Store.Lookup(key);
      if (entry != null)
      {
        var loaded = entry.IsLoaded;
        if (loaded.HasValue)
        {
          return loaded.Value;
        }
      }
      var result = false;
      var parentPath = this.GetParentPath(path);
      var parentKey = new CacheKey(parentPath, StringTable.Text181);
      var parentEntry = Store.Lookup(parentKey);
      // The operation receives whether the parent's listing is in Store; the whole remote wait
      // runs under SyncLock.
      var operation = this.GetFolderListingFactory().CreateProgressOperation(path, parentEntry != null);
      EventHandler<FlagEventArgs> resultHandler = (sender, e) => result = e.Flag;
      operation.AddDataReceived(resultHandler);
      const int timeout = 18000000;
      if (MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
      {
        operation.RemoveDataReceived(resultHandler);
        return result;
      }
      throw ErrorFactory.M();
    }
  }

  public void MoveItem(string oldPath, string newPath, CancellationHandle handle)
  {
    // Called only for validation: GetParentPath throws ArgumentOutOfRangeException for empty paths
    // or paths not starting with StringTable.Text019, before any remote work.
    this.GetParentPath(oldPath);
    this.GetParentPath(newPath);
    var moveFactory = this.GetMoveFactory();
    var operation = moveFactory.CreateFileMove(oldPath, newPath, null, null);
    const int timeout = 18000000;
    if (!MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
    {
      throw ErrorFactory.M();
    }
    // The cache is updated only after the remote move succeeds.
    this.CommitMove(oldPath, newPath);
  }

  private void CommitMove(string oldPath, string newPath)
  {
    var sourceParent = this.GetParentPath(oldPath);
    var name = GetName(oldPath);
    var targetName = GetName(newPath);
    var targetParent = this.GetParentPath(newPath);

    lock (SyncLock)
    {
      // Store and FileSystem change under one lock, so no other SyncLock holder sees one updated
      // without the other.
      Store.Record(sourceParent, name, targetParent, targetName, false);
      FileSystem.RenameFile(oldPath, newPath);
    }
  }

  private void CommitRename(string oldPath, string newPath)
  {
    lock (SyncLock)
    {
      Store.Remove(oldPath, newPath);
      FileSystem.MoveFile(oldPath, newPath);
    }
  }

  public void UpdateSize(string path, long size)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var key = new CacheKey(parentPath, StringTable.Text181);
    lock (SyncLock)
    {
      var entry = Store.Lookup(key);
      entry?.SetChildSize(name, size);
    }
  }

  public void UpdateAttributesAndTimes(string path, FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
  {
    var parentPath = this.GetParentPath(path);
    var name = GetName(path);
    var key = new CacheKey(parentPath, StringTable.Text181);
    lock (SyncLock)
    {
      var entry = Store.Lookup(key);
      entry?.SetChildMetadata(name, attributes, creationTime, lastAccessTime, lastWriteTime);
    }
  }


  /// <summary>
  /// A rename within the same parent, compared ignoring case, skips the remote call when
  /// GetEmptyFolderFactory returns null and the folder's listing is loaded; IsItemCached is asked
  /// when IsLoaded is null. So a loaded folder x renamed to y changes only the cache, but an
  /// existing y in that parent throws ErrorFactory.j. Every other case runs a remote folder move
  /// first.
  /// </summary>
  public void RenameItem(string oldPath, string newPath, CancellationHandle handle)
  {
    var needsRemoteCopy = true;
    var sourceParent = this.GetParentPath(oldPath);
    var targetParent = this.GetParentPath(newPath);
    var targetName = GetName(newPath);
    if (string.Compare(sourceParent, targetParent, StringComparison.OrdinalIgnoreCase) == 0)
    {
      var parentKey = new CacheKey(sourceParent, StringTable.Text181);
      var folderKey = new CacheKey(oldPath, StringTable.Text181);
      lock (SyncLock)
      {
        var folderFactory = this.GetEmptyFolderFactory();
        if (folderFactory == null)
        {
          var folderEntry = Store.Lookup(folderKey);
          if (folderEntry != null)
          {
            bool? loaded = folderEntry.IsLoaded;
            loaded = new bool?(loaded ?? IsItemCached(folderKey.Path, handle));
            if (loaded.Value)
            {
              needsRemoteCopy = false;
              var parentEntry = Store.Lookup(parentKey);
              if (parentEntry != null && parentEntry.TryGetChild(targetName, out var existing) && existing != null)
              {
                throw ErrorFactory.j();
              }
            }
          }
        }
      }
    }
    if (needsRemoteCopy)
    {
      var moveFactory = this.GetMoveFactory();
      var operation = moveFactory.CreateFolderMove(oldPath, newPath, null);
      const int timeout = -1;
      // The same -1 value goes to the handle and to RunAndWait; a failed wait throws
      // TimeoutException naming the old path.
      handle.C(timeout);
      if (!MountRegistry.GetMounter().RunAndWait(operation, timeout, handle))
      {
        throw new TimeoutException(string.Format(StringTable.Text183(), (object) oldPath));
      }
    }
    // Reached after a successful remote move, or when the move was skipped.
    this.CommitRename(oldPath, newPath);
  }

  [Obsolete("Reimplement reporting the 'submit upload' functionality")]
  internal void ReportUpload(string path, IFileInfo fileInfo)
  {
    // Starts the upload without waiting; OnUploadFinished runs through the operation's
    // ProgressChanged subscription.
    var uploadFactory = this.GetUploadFactory();
    IOperation operation = uploadFactory.CreateUpload(path, fileInfo, null, null);
    operation.AddProgressChanged(this.OnUploadFinished);
    MountRegistry.GetMounter().Handle(operation);
  }

  private void OnUploadFinished(object sender, CompletionEventArgs args)
  {
    var upload = (UploadOperation) sender;
    // completed is true only when the event has no error and Succeeded() returns false; it gates
    // the quota change and is passed on to the listing.
    var completed = (args.Error() == null) && !args.Succeeded();
    if (this is CachedOperationFactory)
    {
      if (completed)
      {
        // The amount released is the compressed size reached through the upload's remote path.
        var size = ((PutFileOperation) upload).SetInitialState().GetRemotePath().GetCompressedSize();
        ((CachedOperationFactory) this).ReleaseQuota(size);
      }
    }
    lock (SyncLock)
    {
      // The upload's title serves as its path for finding the parent listing; a missing listing is
      // skipped.
      var parentPath = this.GetParentPath(upload.GetTitle());
      var name = GetName(upload.GetTitle());
      var key = new CacheKey(parentPath, StringTable.Text181);
      var entry = Store.Lookup(key);
      entry?.UpdateChildInfo(name, null, completed);
    }
  }

  [Obsolete("Used only for beta")]
  public void LoadCache()
  {
    // Loads from the database cache when it is active; otherwise resets the file system's cache if
    // a file system is set.
    if (this.DatabaseCache != null && this.DatabaseCache.IsActive)
    {
      this.DatabaseCache.LoadOnStart();
      return;
    }
    FileSystem?.ResetCache();
  }

  /// <summary>
  /// Returns the text before the last StringTable.Text019, or Text019 itself when the path equals
  /// it or its only occurrence is the leading one. Empty or null paths, and paths not starting with
  /// Text019, throw ArgumentOutOfRangeException.
  /// </summary>
  private string GetParentPath(string path)
  {
    if (string.IsNullOrEmpty(path))
    {
      throw new ArgumentOutOfRangeException(StringTable.Text020);
    }
    if (!path.StartsWith(StringTable.Text019))
    {
      throw new ArgumentOutOfRangeException(StringTable.Text021);
    }
    if (path == StringTable.Text019)
    {
      return path;
    }
    var parent = path.Substring(0, path.LastIndexOf(StringTable.Text019));
    return parent == string.Empty ? StringTable.Text019 : parent;
  }

  private string GetName(string path)
  {
    if (string.IsNullOrEmpty(path))
    {
      throw new ArgumentOutOfRangeException(StringTable.Text020);
    }
    if (!path.StartsWith(StringTable.Text019))
    {
      throw new ArgumentOutOfRangeException(StringTable.Text021);
    }
    // Splits on the last backslash: \docs\a.txt gives a.txt, and with no backslash the whole path
    // comes back.
    return path.Substring(path.LastIndexOf('\\') + 1);
  }
}
