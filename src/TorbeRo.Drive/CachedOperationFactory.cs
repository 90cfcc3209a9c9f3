/*
 * Builds every remote request that the cached file system base class needs, and each Get...Factory
 * override returns this same instance, so the cache logic in the base class drives operations
 * created here. Each factory fills a request object with the remote path, options and session from
 * the CloudFileSystem and wraps it in an operation owned by that file system's owner. Delete,
 * upload, download, folder creation and both moves are saved to the operation cache database when
 * no operation id is given; listing, metadata, emptiness and error operations are not. Quota moves
 * through AdjustQuota and ReleaseQuota, and the base class's DeleteFile and OnUploadFinished call
 * into them through a type check on this instance.
 */
using System;
using App.Strings;
using TorbeRo.Base.Encryption;
using TorbeRo.Drive;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Tasks;

// ReSharper disable RedundantToStringCall
// ReSharper disable ArrangeThisQualifier

internal class CachedOperationFactory : CachedFileSystemBase, IStreamOperationFactory, IOperationFactory, IDeleteOperationFactory, IUploadFactory, IDownloadFactory, IFolderCreateFactory, IWriteStreamProvider, IProgressOperationFactory, IOperationFactoryProvider, IErrorOperationFactory
{
  private readonly CloudFileSystem cloudFileSystem;

  /// <summary>
  /// The base constructor runs before this body, so mounting and SetFolderManager receive this
  /// instance while cloudFileSystem is still unassigned.
  /// </summary>
  public CachedOperationFactory(CloudFileSystem cloudFileSystem, ILogStore store, ICloudFileSystem fileSystem, IDatabaseCache databaseCache) : base(store, fileSystem, databaseCache)
  {
    if ( cloudFileSystem == null )
    {
      throw new ArgumentNullException(StringTable.Text001);
    }
    this.cloudFileSystem = cloudFileSystem;
  }

  /// <summary>
  /// Builds a folder listing request; the modified-date and original-size flags are added only when
  /// the drive stores those values.
  /// </summary>
  public INotifyingOperation CreateStreamOperation(string path, string mask)
  {
    var request = new ListRequest();
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    ((OperationParameters) request).SetRemotePath(path);
    ((OperationParameters) request).SetOptions(this.cloudFileSystem);
    // Called on ListRequest itself, not through the OperationParameters cast that set the folder
    // path above.
    request.SetRemotePath(mask);
    if ( cloudFileSystem.UsesLastModified )
    {
      // Flags are combined with bitwise OR onto the current options, so when both conditions hold
      // the request ends with both OriginalModifiedDate and OriginalSize added.
      request.LoadType(request.GetOptions() | MetadataLoadType.OriginalModifiedDate);
    }
    if ( cloudFileSystem.DecompressesAndDecrypts )
    {
      request.LoadType(request.GetOptions() | MetadataLoadType.OriginalSize);
    }
    // The listing operation is returned without being saved to the operation cache.
    var operation = new ListFolderOperation(this.cloudFileSystem.GetOwner(), request);
    return operation;
  }

  /// <summary>
  /// EnumerateItems in the base class passes this scope to folder entries, which use
  /// CreateStreamOperation to list children on demand.
  /// </summary>
  protected override IStreamOperationFactory GetOperationScope()
  {
    return this;
  }

  /// <summary>
  /// Used by GetItem in the base class, which reads the fetched metadata from the finished
  /// operation's result.
  /// </summary>
  public IOperationCompletable CreateOperation(string path)
  {
    var request = new MetadataRequest();
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    request.SetRemotePath(path);
    request.SetOptions(cloudFileSystem);
    if (this.cloudFileSystem.UsesLastModified)
    {
      // The load type is built from GetSession() OR the flag, and the second call ORs onto the
      // value the first one set.
      request.LoadType(request.GetSession() | MetadataLoadType.OriginalModifiedDate);
    }
    if (this.cloudFileSystem.DecompressesAndDecrypts)
    {
      request.LoadType(request.GetSession() | MetadataLoadType.OriginalSize);
    }
    // Like listings, metadata loads are not saved to the operation cache.
    var operation = new LoadMetadataOperation(this.cloudFileSystem.GetOwner(), request);
    return operation;
  }

  protected override IOperationFactory GetFetchFactory()
  {
    return this;
  }

  protected override IDeleteOperationFactory GetDeleteFactory()
  {
    return this;
  }

  public override IUploadFactory GetUploadFactory()
  {
    return this;
  }

  public override IDownloadFactory GetReadFactory()
  {
    return this;
  }

  /// <summary>
  /// Allow empty folder test.
  /// </summary>
  /// <returns>This factory, or null if empty folder creation is not supported</returns>
  public override IFolderCreateFactory GetEmptyFolderFactory()
  {
    // Null tells callers that the drive cannot create empty items remotely, so creation and
    // same-folder renames stay local.
    if ( cloudFileSystem.GetConnection.A().IsEmptyFolderCreationSupported )
    {
      return this;
    }
    return null;
  }

  public override IWriteStreamProvider GetOperationCreator()
  {
    return this;
  }

  protected override IOperationFactoryProvider GetMoveFactory()
  {
    return this;
  }

  /// <summary>
  /// Reserves quota for the item's cached size before the request exists, even if it is never sent.
  /// </summary>
  public FileDeleteOperation CreateFileDelete(string path, long? operationId = null)
  {
    // The parent is split on a backslash by DirectoryAccess here, not by the base class's own
    // GetParentPath.
    var parentPath = DirectoryAccess.GetParentPath(path, '\\');

    var key = new CacheKey(parentPath, StringTable.Text181);
    lock (SyncLock)
    {
      var entry = Store.Lookup(key);
      // When the parent listing is not cached, no size is known and the quota is left unchanged.
      if (entry != null)
      {
        var name = PathSplitter.B(path, '\\');
        var size = entry.GetChildSize(name);
        // A cached child of 4096 bytes gives AdjustQuota(-4096), which lowers the reserved size by
        // 4096 when a backup session exists.
        this.AdjustQuota(size * -1L);
      }
    }
    var request = new ItemRequest();
    request.SetRemotePath(path);
    request.SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    if (operationId.HasValue)
    {
      // A supplied operation id is copied onto the request, and that same id also keeps the
      // operation out of the cache below.
      request.SetOperationId(operationId);
    }
    var operation = new DeleteFileOperation(cloudFileSystem.GetOwner(), request);
    // Only new requests, with no operation id yet, are saved to the operation cache; the same rule
    // applies in every factory below.
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public DeleteOperation CreateFolderDelete(string path, long? operationId = null)
  {
    var request = new ItemRequest();
    request.SetRemotePath(path);
    request.SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    if (operationId.HasValue)
    {
      request.SetOperationId(operationId);
    }
    // Unlike file deletion, folder deletion makes no quota change.
    var operation = new DeleteFolderOperation(cloudFileSystem.GetOwner(), request);
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public UploadOperation CreateUpload(string path, IFileInfo fileInfo, long? operationId = null, string uploadId = null)
  {
    // Upload space is checked against the file's size before the request is built, when a backup
    // session exists.
    if (cloudFileSystem.GetBackupSession != null)
    {
      cloudFileSystem.GetBackupSession.EnsureSpaceAvailable(fileInfo.GetSize(), false);
    }
    var parameters = new StateResult();
    ((OperationParameters) parameters).SetRemotePath(path);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    // The file information is attached to the request; its size is what the space check above
    // used.
    parameters.State(fileInfo);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    parameters.UploadId = uploadId;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    parameters.Changed(cloudFileSystem.UsesCompression);
    if (operationId.HasValue)
    {
      ((OperationParameters) parameters).SetOperationId(operationId);
    }
    // OnUploadFinished in the base class casts the sender back to PutFileOperation, so this
    // concrete type must be kept.
    var operation = new PutFileOperation(cloudFileSystem.GetOwner(), parameters);
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public DownloadOperation CreateDownload(string path, IFileStreamSource source, long? operationId = null)
  {
    var request = new PathRequest();
    ((OperationParameters) request).SetRemotePath(path);
    ((OperationParameters) request).SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    // The stream source for the downloaded data is handed to the request here.
    request.Parent(source);
    if (operationId.HasValue)
    {
      ((OperationParameters) request).SetOperationId(operationId);
    }
    var operation = new GetFileOperation(cloudFileSystem.GetOwner(), request);
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  /// <summary>
  /// Reached from CreateFolder in the base class only when GetEmptyFolderFactory returned this
  /// factory rather than null.
  /// </summary>
  public FolderCreateOperation CreateNewFolder(string path, long? operationId = null)
  {
    var context = new EncryptionContext();
    ((OperationParameters) context).SetRemotePath(path);
    ((OperationParameters) context).SetOptions(cloudFileSystem);
    ((OperationParameters) context).SetSession(cloudFileSystem.GetConnection);
    context.EncryptionEnabled = cloudFileSystem.UsesSse;
    ((ICancelable) context).A(C.A(cloudFileSystem.GetConnection.A(), context));
    context.Settings = cloudFileSystem.GetEncryptionSettings;
    if (operationId.HasValue)
    {
      ((OperationParameters) context).SetOperationId(operationId);
    }
    var operation = new CreateFolderOperation(cloudFileSystem.GetOwner(), context);
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public IWriteStream OpenWriteStream(string path)
  {
    // The reader uses a 65536-byte buffer; encryption settings are applied only when encryption is
    // in use.
    var reader = new CacheStreamReader(cloudFileSystem.GetConnection, cloudFileSystem.ToVirtualPath(path), cloudFileSystem.DecompressesAndDecrypts, 65536);
    if (EncryptionSettings.IsEncryptionUsed(this.cloudFileSystem.GetEncryptionSettings))
    {
      reader.SetEncryption(cloudFileSystem.GetEncryptionSettings);
    }
    return reader;
  }

  protected override IProgressOperationFactory GetFolderListingFactory()
  {
    return this;
  }

  public IProgressOperation CreateProgressOperation(string path, bool treatMissingAsEmpty)
  {
    var parameters = new ExtendedOperationParameters();
    parameters.SetRemotePath(path);
    parameters.SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    // IsItemCached in the base class passes true here exactly when the parent folder's listing is
    // cached.
    parameters.SetEnabled(treatMissingAsEmpty);

    // IsItemCached returns the last flag this operation reports, or false when none is reported.
    var operation = new IsDirectoryEmptyOperation(cloudFileSystem.GetOwner(), parameters);
    return operation;
  }

  public IDescribedOperation CreateFileMove(string sourcePath, string targetPath, long? operationId = null, string uploadId = null)
  {
    var parameters = new TextResult();
    ((OperationParameters) parameters).SetRemotePath(sourcePath);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    // The target path is set on TextResult itself, after the source path was set through the
    // OperationParameters cast.
    parameters.SetRemotePath(targetPath);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    parameters.UploadId = uploadId;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    if (operationId.HasValue)
    {
      ((OperationParameters) parameters).SetOperationId(operationId);
    }
    // MoveItem in the base class waits on this operation and updates the cache only after it
    // succeeds.
    var operation = new RenameFileOperation(cloudFileSystem.GetOwner(), parameters);

    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  /// <summary>
  /// RenameItem in the base class waits on this operation with no time limit; unlike
  /// CreateFileMove, no upload id is passed.
  /// </summary>
  public IFileOperation CreateFolderMove(string sourcePath, string targetPath, long? operationId = null)
  {
    var parameters = new TextResult();
    ((OperationParameters) parameters).SetRemotePath(sourcePath);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    parameters.SetRemotePath(targetPath);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    if (operationId.HasValue)
    {
      ((OperationParameters) parameters).SetOperationId(operationId);
    }
    var operation = new RenameDirectoryOperation(cloudFileSystem.GetOwner(), parameters);
    if (!operationId.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public IOperationDetails CreateErrorOperation(string operationName, string path, long? operationId, Exception error)
  {
    var parameters = new OperationParameters();
    parameters.SetRemotePath(path);
    parameters.SetOptions(cloudFileSystem);
    parameters.SetSession(cloudFileSystem.GetConnection);
    // The id is set even when it is null, and error operations are never saved to the operation
    // cache.
    parameters.SetOperationId(operationId);
    var operation = new FailedOperation(cloudFileSystem.GetOwner(), parameters, operationName, error);
    ((ICancelNotifier) operation).WasCancelled += this.OnOperationCancelled;
    return operation;
  }

  private void OnOperationCancelled(object sender, EventArgs e)
  {
    // The sender is the FailedOperation subscribed in CreateErrorOperation.
    this.DatabaseCache.RemoveOperation((IOperation) sender);
  }

  /// <summary>
  /// Does nothing without a backup session. Otherwise checks space, then adds size to the reserved
  /// size, so a negative size lowers the reservation.
  /// </summary>
  public void AdjustQuota(long size)
  {
    if (this.cloudFileSystem.GetBackupSession == null)
    {
      return;
    }
    // Space is checked before the reservation changes, so the reserved size is updated only after
    // this call returns.
    this.cloudFileSystem.GetBackupSession.EnsureSpaceAvailable(size, true);
    var quota = this.cloudFileSystem.GetBackupSession;
    // With a reserved size of 10000, AdjustQuota(-4096) leaves 5904.
    quota.SetReservedSize(quota.GetReservedSize() + size);
  }

  public void ReleaseQuota(long size)
  {
    if (this.cloudFileSystem.GetBackupSession == null)
    {
      return;
    }
    // The size goes to ReserveSpace unchanged: DeleteFile in the base class passes the negated
    // child size, and OnUploadFinished passes the uploaded file's compressed size.
    this.cloudFileSystem.GetBackupSession.ReserveSpace(size);
  }
}
