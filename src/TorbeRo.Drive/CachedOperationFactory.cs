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

  public CachedOperationFactory(CloudFileSystem c, ILogStore d, ICloudFileSystem e, IDatabaseCache f) : base(d, e, f)
  {
    if ( c == null )
    {
      throw new ArgumentNullException(StringTable.Text001);
    }
    this.cloudFileSystem = c;
  }

  /// <summary>
  /// Builds a folder listing request; the modified-date and original-size flags are added only when
  /// the drive stores those values.
  /// </summary>
  public INotifyingOperation CreateStreamOperation(string c, string d)
  {
    var request = new ListRequest();
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    ((OperationParameters) request).SetRemotePath(c);
    ((OperationParameters) request).SetOptions(this.cloudFileSystem);
    request.SetRemotePath(d);
    if ( cloudFileSystem.UsesLastModified )
    {
      request.LoadType(request.GetOptions() | MetadataLoadType.OriginalModifiedDate);
    }
    if ( cloudFileSystem.DecompressesAndDecrypts )
    {
      request.LoadType(request.GetOptions() | MetadataLoadType.OriginalSize);
    }
    var operation = new ListFolderOperation(this.cloudFileSystem.GetOwner(), request);
    return operation;
  }

  protected override IStreamOperationFactory GetOperationScope()
  {
    return this;
  }

  public IOperationCompletable CreateOperation(string c)
  {
    var request = new MetadataRequest();
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    request.SetRemotePath(c);
    request.SetOptions(cloudFileSystem);
    if (this.cloudFileSystem.UsesLastModified)
    {
      request.LoadType(request.GetSession() | MetadataLoadType.OriginalModifiedDate);
    }
    if (this.cloudFileSystem.DecompressesAndDecrypts)
    {
      request.LoadType(request.GetSession() | MetadataLoadType.OriginalSize);
    }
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
  public FileDeleteOperation CreateFileDelete(string c, long? d = null)
  {
    var parentPath = DirectoryAccess.GetParentPath(c, '\\');

    var key = new CacheKey(parentPath, StringTable.Text181);
    lock (SyncLock)
    {
      var entry = Store.Lookup(key);
      if (entry != null)
      {
        var name = PathSplitter.B(c, '\\');
        var size = entry.GetChildSize(name);
        this.AdjustQuota(size * -1L);
      }
    }
    var request = new ItemRequest();
    request.SetRemotePath(c);
    request.SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    if (d.HasValue)
    {
      request.SetMaxSize(d);
    }
    var operation = new DeleteFileOperation(cloudFileSystem.GetOwner(), request);
    // Only requests with no size limit are saved to the operation cache; the same rule applies in
    // every factory below.
    if (!d.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public DeleteOperation CreateFolderDelete(string c, long? d = null)
  {
    var request = new ItemRequest();
    request.SetRemotePath(c);
    request.SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    if (d.HasValue)
    {
      request.SetMaxSize(d);
    }
    var operation = new DeleteFolderOperation(cloudFileSystem.GetOwner(), request);
    if (!d.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public UploadOperation CreateUpload(string c, IFileInfo d, long? e = null, string f = null)
  {
    // Upload space is checked against the file's size before the request is built, when a backup
    // session exists.
    if (cloudFileSystem.GetBackupSession != null)
    {
      cloudFileSystem.GetBackupSession.EnsureSpaceAvailable(d.GetSize(), false);
    }
    var parameters = new StateResult();
    ((OperationParameters) parameters).SetRemotePath(c);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    parameters.State(d);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    parameters.UploadId = f;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    parameters.Changed(cloudFileSystem.UsesCompression);
    if (e.HasValue)
    {
      ((OperationParameters) parameters).SetMaxSize(e);
    }
    var operation = new PutFileOperation(cloudFileSystem.GetOwner(), parameters);
    if (!e.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public DownloadOperation CreateDownload(string c, IFileStreamSource d, long? e = null)
  {
    var request = new PathRequest();
    ((OperationParameters) request).SetRemotePath(c);
    ((OperationParameters) request).SetOptions(cloudFileSystem);
    ((OperationParameters) request).SetSession(cloudFileSystem.GetConnection);
    request.Parent(d);
    if (e.HasValue)
    {
      ((OperationParameters) request).SetMaxSize(e);
    }
    var operation = new GetFileOperation(cloudFileSystem.GetOwner(), request);
    if (!e.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public FolderCreateOperation CreateNewFolder(string c, long? d = null)
  {
    var context = new EncryptionContext();
    ((OperationParameters) context).SetRemotePath(c);
    ((OperationParameters) context).SetOptions(cloudFileSystem);
    ((OperationParameters) context).SetSession(cloudFileSystem.GetConnection);
    context.EncryptionEnabled = cloudFileSystem.UsesSse;
    ((ICancelable) context).A(C.A(cloudFileSystem.GetConnection.A(), context));
    context.Settings = cloudFileSystem.GetEncryptionSettings;
    if (d.HasValue)
    {
      ((OperationParameters) context).SetMaxSize(d);
    }
    var operation = new CreateFolderOperation(cloudFileSystem.GetOwner(), context);
    if (!d.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public IWriteStream OpenWriteStream(string c)
  {
    // The reader uses a 65536-byte buffer; encryption settings are applied only when encryption is
    // in use.
    var reader = new CacheStreamReader(cloudFileSystem.GetConnection, cloudFileSystem.ToVirtualPath(c), cloudFileSystem.DecompressesAndDecrypts, 65536);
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

  public IProgressOperation CreateProgressOperation(string c, bool d)
  {
    var parameters = new ExtendedOperationParameters();
    parameters.SetRemotePath(c);
    parameters.SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    parameters.SetEnabled(d);

    var operation = new IsDirectoryEmptyOperation(cloudFileSystem.GetOwner(), parameters);
    return operation;
  }

  public IDescribedOperation CreateFileMove(string c, string d, long? e = null, string f = null)
  {
    var parameters = new TextResult();
    ((OperationParameters) parameters).SetRemotePath(c);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    parameters.SetRemotePath(d);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    parameters.UploadId = f;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    if (e.HasValue)
    {
      ((OperationParameters) parameters).SetMaxSize(e);
    }
    var operation = new RenameFileOperation(cloudFileSystem.GetOwner(), parameters);

    if (!e.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public IFileOperation CreateFolderMove(string c, string d, long? e = null)
  {
    var parameters = new TextResult();
    ((OperationParameters) parameters).SetRemotePath(c);
    ((OperationParameters) parameters).SetOptions(cloudFileSystem);
    ((OperationParameters) parameters).SetSession(cloudFileSystem.GetConnection);
    parameters.SetRemotePath(d);
    parameters.EncryptionEnabled = cloudFileSystem.UsesSse;
    ((ICancelable) parameters).A(C.A(cloudFileSystem.GetConnection.A(), parameters));
    ((EncryptionContext) parameters).Settings = cloudFileSystem.GetEncryptionSettings;
    if (e.HasValue)
    {
      ((OperationParameters) parameters).SetMaxSize(e);
    }
    var operation = new RenameDirectoryOperation(cloudFileSystem.GetOwner(), parameters);
    if (!e.HasValue)
    {
      cloudFileSystem.GetCacheDatabase().SaveOperationCache(operation, null);
    }
    return operation;
  }

  public IOperationDetails CreateErrorOperation(string c, string d, long? e, Exception f)
  {
    var parameters = new OperationParameters();
    parameters.SetRemotePath(d);
    parameters.SetOptions(cloudFileSystem);
    parameters.SetSession(cloudFileSystem.GetConnection);
    parameters.SetMaxSize(e);
    var operation = new FailedOperation(cloudFileSystem.GetOwner(), parameters, c, f);
    ((ICancelNotifier) operation).WasCancelled += this.OnOperationCancelled;
    return operation;
  }

  private void OnOperationCancelled(object c, EventArgs d)
  {
    this.DatabaseCache.RemoveOperation((IOperation) c);
  }

  /// <summary>
  /// Does nothing without a backup session. Otherwise checks space, then adds c to the reserved
  /// size, so a negative c lowers the reservation.
  /// </summary>
  public void AdjustQuota(long c)
  {
    if (this.cloudFileSystem.GetBackupSession == null)
    {
      return;
    }
    this.cloudFileSystem.GetBackupSession.EnsureSpaceAvailable(c, true);
    var quota = this.cloudFileSystem.GetBackupSession;
    quota.SetReservedSize(quota.GetReservedSize() + c);
  }

  public void ReleaseQuota(long c)
  {
    if (this.cloudFileSystem.GetBackupSession == null)
    {
      return;
    }
    this.cloudFileSystem.GetBackupSession.ReserveSpace(c);
  }
}
