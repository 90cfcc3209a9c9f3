/*
 * Keeps a SQLite-backed record of cached files, their versions, queued operations with their
 * errors and upload ids, and used space, on top of SqlDatabase. The constructor opens the file and
 * runs Upgrade, which creates or migrates the schema inside one transaction and keeps a file
 * backup until that succeeds. Most write methods build a ParameterizedQuery from StringTable text
 * and run it through ExecuteStatement as a one-item batch, logging failures rather than rethrowing
 * them. Load methods hand a DbDataReader to a QueryCallback, and BackupAndReplace feeds those same
 * readers to MigrationState callbacks to copy everything into a fresh file and swap it in.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Reflection;

using App.Strings;

public class LocalFileCacheDatabase : SqlDatabase 
{
  #region Tables

  /// <summary>
  /// Upgrade refuses a database reporting a higher version, does only a light step when the
  /// versions are equal, and migrates when the stored version is lower.
  /// </summary>
  public const int SchemaVersion = 10;

  /// <summary>
  /// One row per cached virtual path, keyed by a GUID, with a creation timestamp filled in by
  /// SQLite.
  /// </summary>
  private const string LocalFileCacheElementTable = "CREATE TABLE LocalFileCacheElement (  [ID] UNIQUEIDENTIFIER primary key,[VirtualPath] VARCHAR(4000),[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp); ";

  /// <summary>
  /// Version rows get an autoincrement integer ID and reference their element with ON DELETE and ON
  /// UPDATE CASCADE, so removing or re-keying an element carries over to its versions. Version
  /// defaults to -1 and ExpansionSize to 0.
  /// </summary>
  private const string LocalFileCacheElementVersionTable = "CREATE TABLE LocalFileCacheElementVersion ( [ID] integer primary key autoincrement,[ParentElementID] UNIQUEIDENTIFIER CONSTRAINT [LocalFileCacheElement_LocalFileCacheElementVersion] REFERENCES [LocalFileCacheElement]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[Version] INT NOT NULL DEFAULT (-1),[FileName] VARCHAR(4000) NOT NULL,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp,[ExpansionSize] INT64 NOT NULL DEFAULT 0); ";

  private const string OperationNamesTable = "CREATE TABLE OperationNames ([ID] INT NOT NULL primary key,[Name] VARCHAR(20) NOT NULL);";

  /// <summary>
  /// NameID references OperationNames and VersionID references a version row, both with cascade, so
  /// deleting a version also deletes every operation pointing at it.
  /// </summary>
  private const string OperationsTable = "CREATE TABLE Operations ([ID] INTEGER NOT NULL PRIMARY KEY,[NameID] INT NOT NULL CONSTRAINT [Operations_OperationNames] REFERENCES [OperationNames]([ID]) ON DELETE CASCADE ON UPDATE CASCADE DEFAULT 0,[VirtualPath] VARCHAR(4000) NOT NULL,[NewVirtualPath] VARCHAR(4000),[UseCompression] BOOL NOT NULL DEFAULT false,[VersionID] INTEGER CONSTRAINT [Operations_LocalFileCacheElementVersion] REFERENCES [LocalFileCacheElementVersion]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);";

  /// <summary>
  /// OperationID is the primary key, so each operation holds at most one error message, which is
  /// removed along with the operation.
  /// </summary>
  private const string OperationErrorTable = "CREATE TABLE OperationError ([OperationID] INTEGER NOT NULL PRIMARY KEY CONSTRAINT [Operations_OperationError] REFERENCES [Operations]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[Message] VARCHAR(4000) NOT NULL);";

  /// <summary>
  /// Has the same one-row-per-operation shape as OperationError, but holds an upload id.
  /// </summary>
  private const string MultipartUploadTable = "CREATE TABLE MultipartUpload ([OperationID] INTEGER NOT NULL PRIMARY KEY CONSTRAINT [Operations_MultipartUpload] REFERENCES [Operations]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[UploadID] VARCHAR(4000) NOT NULL);";

  /// <summary>
  /// The update statements below have no WHERE clause, so they write the same value into every
  /// Space row.
  /// </summary>
  private const string SpaceTable = "CREATE TABLE [Space] ([UsedSizeOfReport] INT64 NOT NULL DEFAULT 0,[UsedSizeInSesion] INT64 NOT NULL DEFAULT 0);";

  #endregion

  /// <summary>
  /// TmpOperations mirrors the Operations columns without their constraints. The next two
  /// statements copy rows out and back in the same column order; copying back would hit the ID
  /// primary key for any row still present, so Operations must be emptied or recreated in between.
  /// </summary>
  private const string InsertIntoTempOperations1 = "CREATE TABLE TmpOperations ([ID] INTEGER NOT NULL,[NameID] INT NOT NULL,[VirtualPath] VARCHAR(4000) NOT NULL,[NewVirtualPath] VARCHAR(4000),[UseCompression] BOOL NOT NULL DEFAULT false,[VersionID] INTEGER,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);";
  private const string InsertIntoTempOperations2 = "INSERT INTO TmpOperations select [ID],[NameID],[VirtualPath],[NewVirtualPath],[UseCompression],[VersionID],[CreatoinTimeStamp] from Operations ;";
  private const string InsertIntoTempOperations3 = "INSERT INTO Operations select [ID],[NameID],[VirtualPath],[NewVirtualPath],[UseCompression],[VersionID],[CreatoinTimeStamp] from TmpOperations";
  /// <summary>
  /// Seeds the seven operation names with ids 0 through 6; Operations.NameID refers to these ids.
  /// </summary>
  private const string InsertIntoOperationNames = "INSERT INTO OperationNames ([ID],[Name]) select 0,'CreateFolder' union select 1,'DeleteFile' union select 2,'DeleteFolder' union select 3,'MoveFile' union select 4,'MoveFolder' union select 5,'DownloadFile' union select 6,'UploadFile'";

  /// <summary>
  /// A table name is formatted into the text and matching sqlite_master entries are counted, giving
  /// 0 when the table is absent.
  /// </summary>
  private const string TableExistsQuery = "SELECT count(name) FROM sqlite_master where name = '{0}'";
  private const string UpdateElementIdQuery = "update LocalFileCacheElement set ID=? where VirtualPath=?";
  /// <summary>
  /// "insert or ignore" skips the row when the GUID ID already exists, instead of failing.
  /// </summary>
  private const string InsertElementQuery = "insert or ignore into LocalFileCacheElement ([ID],[VirtualPath]) values (?,?)";
  private const string DeleteElementQuery = "delete from LocalFileCacheElement where VirtualPath=?";
  private const string RenameElementQuery = "update LocalFileCacheElement set VirtualPath=? where VirtualPath=?";
  /// <summary>
  /// Deletes elements that have no version rows, found by inner-joining elements to versions.
  /// </summary>
  private const string PurgeOrphanElementsQuery = "delete from LocalFileCacheElement where ID not in (select distinct f.ID from LocalFileCacheElement f inner join LocalFileCacheElementVersion v on f.[ID]=v.[ParentElementID])";
  private const string SelectElementsQuery = "select * from LocalFileCacheElement order by CreatoinTimeStamp";
  private const string InsertVersionQuery = "insert into LocalFileCacheElementVersion ([ParentElementID],[Version],[FileName],[ExpansionSize]) values (?,?,?,?)";
  private const string UpdateVersionExpansionQuery = "update LocalFileCacheElementVersion set [ExpansionSize]=? where [ParentElementID]=? and [Version]=?";
  private const string DeleteVersionQuery = "delete from LocalFileCacheElementVersion where ParentElementID=? and Version=?";
  /// <summary>
  /// Deletes the version referenced by the operation matching id, name id and path. Through the
  /// cascade, this also deletes every operation pointing at that version.
  /// </summary>
  private const string DeleteOperationVersionQuery = "delete from [LocalFileCacheElementVersion] where ID in ( select VersionID from [Operations]where ID=? and NameID=? and VirtualPath=?)";
  private const string SelectVersionIdQuery = "select [ID] from LocalFileCacheElementVersion where FileName=?";
  private const string InsertOperationQuery = "insert into Operations ([ID],[NameID],[VirtualPath],[NewVirtualPath],[VersionID]) values (?,?,?,?,?)";
  private const string DeleteOperationQuery = "delete from [Operations]where ID=? and NameID=? and VirtualPath=?";
  /// <summary>
  /// Returns one row per operation, left-joining its version file, error message and upload id, so
  /// missing ones come back as NULL. The inner join on OperationNames drops operations whose NameID
  /// has no name row. Rows are ordered oldest first.
  /// </summary>
  private const string SelectOperationsQuery = "select o.*, n.[Name] as OperationName, v.[FileName] as VersionFileName, e.[Message] as ErrorMessage, mu.[UploadID] as UploadID, v.[ExpansionSize] from Operations o inner join OperationNames n on n.[ID] = o.[NameID] left join LocalFileCacheElementVersion v on o.[VersionID] = v.[ID] left join OperationError e on o.[ID] = e.[OperationID] left join MultipartUpload mu on o.[ID] = mu.[OperationID] order by o.CreatoinTimeStamp";
  /// <summary>
  /// Selects versions that no operation references: the left join leaves o.NameID null only when no
  /// Operations row matches.
  /// </summary>
  private const string SelectVersionsQuery = "select f.[VirtualPath] as VirtualPath, v.[FileName] as VersionFileName, v.[ID] as VersionID, v.[ExpansionSize] from LocalFileCacheElementVersion v inner join LocalFileCacheElement f on f.[ID]=v.[ParentElementID] left join Operations o on v.[ID]=o.[VersionID] where o.[NameID] is null order by v.CreatoinTimeStamp";
  /// <summary>
  /// When the operation already has a message, the first one is kept, because OperationID is the
  /// key.
  /// </summary>
  private const string InsertOperationErrorQuery = "insert or ignore into OperationError ([Message], [OperationID]) VALUES(?, ? ); ";
  private const string DeleteOperationErrorQuery = "delete from [OperationError] where OperationID=? ";
  private const string InsertMultipartUploadQuery = "insert into MultipartUpload ([UploadID], [OperationID]) VALUES(?, ? ); ";
  private const string UpdateMultipartUploadQuery = "update MultipartUpload set [UploadID]=? where [OperationID]=?";
  /// <summary>
  /// Used size is the session counter minus the report counter: with UsedSizeInSesion 500 and
  /// UsedSizeOfReport 200 this yields 300, and it goes negative if the report counter is larger.
  /// </summary>
  private const string SelectUsedSizeQuery = "select ([UsedSizeInSesion] -[UsedSizeOfReport]) as UsedSize from [Space]";
  private const string InsertSpaceQuery = "insert into [Space]([UsedSizeOfReport], [UsedSizeInSesion]) VALUES(0, 0); ";
  private const string UpdateUsedSizeOfReportQuery = "update [Space]set [UsedSizeOfReport] = ?";
  private const string UpdateUsedSizeInSessionQuery = "update [Space]set [UsedSizeInSesion] = ?";

  /// <summary>
  /// Path passed to the constructor, kept for error messages.
  /// </summary>
  private readonly string fileName;
  /// <summary>
  /// Lazily built map from operation name to id; null means it has not been loaded yet or the last
  /// load failed.
  /// </summary>
  private Dictionary<string, int> operationNameIds;
  private SchemaProvider schemaProvider;

  /// <summary>
  /// Fills the map through ReadOperationNameId on first use and returns the same dictionary on
  /// later calls.
  /// </summary>
  internal Dictionary<string, int> GetOperationNameIds() 
  {
    if (operationNameIds == null) 
    {
      operationNameIds = new Dictionary<string, int>();
      Log.Debug3(StringTable.Text050());
      ParameterizedQuery query = new ParameterizedQuery(StringTable.Text051());
      try
      {
        ExecuteReader(query, new QueryCallback(ReadOperationNameId));
      }
      catch
      {
        // Resetting to null makes the next call reload instead of returning a partly filled map,
        // for example after Dictionary.Add throws on a duplicate name.
        operationNameIds = null;
        throw;
      }
    }
    return operationNameIds;
  }

  #region Constructors and instance initializers

  /// <summary>
  /// Opens the file, then brings its schema to SchemaVersion. The targets built by MigrateTo go
  /// through this same path, so they have a schema before any rows are copied.
  /// </summary>
  public LocalFileCacheDatabase(string dbFile) 
  {
    this.fileName = dbFile;
    try {
      base.Open(dbFile);
      Upgrade();
    } catch (Exception ex) {
      // File-not-found and file-load errors are wrapped with a message chosen by processor
      // architecture, one for Amd64 and one for X86. On any other architecture, or for any other
      // exception, the original is rethrown with its stack intact.
      if (ex is FileNotFoundException || ex is FileLoadException) {
        if (OsInfo.GetProcessorArchitecture() == ProcessorArchitecture.Amd64) {
          throw new DatabaseOpenException(StringTable.Text052(), StringTable.Text053(), ex);
        }
        if (OsInfo.GetProcessorArchitecture() == ProcessorArchitecture.X86) {
          throw new DatabaseOpenException(StringTable.Text052(), StringTable.Text054(), ex);
        }
      }
      throw;
    }
  }

  #endregion

  #region Info

  protected override SchemaProvider GetSchemaProvider() 
  {
    // Created once and reused on later calls.
    if (schemaProvider == null) {
      schemaProvider = new SqliteSchemaProvider();
    }
    return schemaProvider; 
  }

  private ParameterizedQuery GetVersionInsertStatement() 
  {
    // Parameters are the executing assembly version, SchemaVersion and the current UTC time.
    return new ParameterizedQuery(StringTable.Text055(), new object[] { Assembly.GetExecutingAssembly().GetName().Version.ToString(), SchemaVersion, DateTime.Now.ToUniversalTime() });
  }

  protected override int GetSchemaVersion() 
  {
    return SchemaVersion;
  }

  #endregion

  #region Upgrade and initialisation

  /// <summary>
  /// There are three outcomes by stored version: higher throws an exception naming the file; equal
  /// runs one statement whose failure is only logged, with no backup; lower runs the creation
  /// and/or upgrade batches under a backup and a single transaction.
  /// </summary>
  private void Upgrade() 
  {
    if (GetDatabaseVersion() > SchemaVersion) 
    {
      throw new Exception(String.Format(StringTable.Text056(), fileName));
    }
    if (GetDatabaseVersion() == SchemaVersion) 
    {
      try 
      {
        ExecuteNonQuery(StringTable.Text057(), new object[0]);
      } 
      catch (Exception ex) 
      {
        Log.Error2(StringTable.Text058(), ex);
      }
      return;
    }
    // Stays false on any exception, so the finally block keeps the backup file whenever anything
    // after CreateBackup fails.
    bool upgraded = false;
    try 
    {
      CreateBackup();
      using (DbConnectionScope connection = OpenConnection()) 
      {
        using (DbTransactionScope transaction = connection.BeginTransaction()) 
        {
          // A database at -1 first gets the creation batch. CreateSchemaVersionStatement calls
          // SetDatabaseVersion(0) while this batch is being built, before it runs, so the check
          // below is made against that value.
          if (GetDatabaseVersion() < 0) 
          {
            Log.Info3(StringTable.Text059());
            List<ParameterizedQuery> createStatements = new List<ParameterizedQuery>();
            createStatements.Add(new ParameterizedQuery(StringTable.Text060()));
            createStatements.Add(GetVersionInsertStatement());
            createStatements.Add(new ParameterizedQuery(StringTable.Text061()));
            createStatements.Add(CreateSchemaVersionStatement(Assembly.GetExecutingAssembly().GetName().Version.ToString(), 0));
            ExecuteBatch(connection, createStatements);
            Log.Info3(StringTable.Text062());
          }
          if (GetDatabaseVersion() < SchemaVersion) 
          {
            Log.Info3(StringTable.Text063());
            List<ParameterizedQuery> upgradeStatements = new List<ParameterizedQuery>();
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text064()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text065()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text066()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text067()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text068()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text069()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text070()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text071()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text072()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text073()));
            upgradeStatements.Add(new ParameterizedQuery(StringTable.Text074()));
            // As in the creation step, SetDatabaseVersion(SchemaVersion) happens when this
            // statement is built, ahead of the batch executing.
            upgradeStatements.Add(CreateSchemaVersionStatement(Assembly.GetExecutingAssembly().GetName().Version.ToString(), SchemaVersion));
            ExecuteBatch(connection, upgradeStatements);
            Log.Info3(StringTable.Text075());
          }
          transaction.Commit();
        }
      }
      // Final guard after commit: if the version differs from GetSchemaVersion, this throws and
      // the backup stays in place.
      if (GetDatabaseVersion() != GetSchemaVersion()) 
      {
        throw new Exception(StringTable.Text076());
      }
      upgraded = true;
    } 
    finally 
    {
      if (upgraded) 
      {
        DeleteBackup();
      }
    }
  }

  /// <summary>
  /// Builds the full schema for a new database as 11 statements; several of its StringTable entries
  /// are also used by the upgrade batch in Upgrade.
  /// </summary>
  protected override ParameterizedQuery[] GetCreateStatements() 
  {
    return new List<ParameterizedQuery>()
    {
      new ParameterizedQuery(StringTable.Text060()),
      GetVersionInsertStatement(),
      new ParameterizedQuery(StringTable.Text077()),
      new ParameterizedQuery(StringTable.Text078()),
      new ParameterizedQuery(StringTable.Text079()),
      new ParameterizedQuery(StringTable.Text067()),
      new ParameterizedQuery(StringTable.Text070()),
      new ParameterizedQuery(StringTable.Text071()),
      new ParameterizedQuery(StringTable.Text072()),
      new ParameterizedQuery(StringTable.Text073()),
      new ParameterizedQuery(StringTable.Text080())
    }.ToArray();
  }

  /// <summary>
  /// Sets the database version from which tables exist. It is -1 when the first checked table is
  /// missing and is read from storage when the second is present. Otherwise it throws.
  /// </summary>
  protected override void CreateDatabaseIfMissing() 
  {
    int localFileCacheElementCount = DbValueConverter.ToInt32(ExecuteScalar(String.Format(StringTable.Text081(), StringTable.Text082()), new object[0]));
    if (localFileCacheElementCount == 0)
    {
      SetDatabaseVersion(-1);
      return;
    }
    int operationsCount = DbValueConverter.ToInt32(ExecuteScalar(String.Format(StringTable.Text081(), StringTable.Text083()), new object[0]));
    if (operationsCount != 0)
    {
      // The version row is read through ReadSchemaVersion, which uses only the first row.
      string query = StringTable.Text084();
      ExecuteReader(query, new QueryCallback(ReadSchemaVersion), new object[0]);
      return;
    }
    throw new Exception(String.Format(StringTable.Text085(), fileName));  
  }

  /// <summary>
  /// Besides returning the statement that records the assembly version and codeVersion, this calls
  /// SetDatabaseVersion(codeVersion) at once. The call happens even if the statement is never
  /// executed or later fails.
  /// </summary>
  protected ParameterizedQuery CreateSchemaVersionStatement(string version, int codeVersion) 
  {
    ParameterizedQuery verInfo = new ParameterizedQuery(StringTable.Text086(), new object[] { version, codeVersion });
    SetDatabaseVersion(codeVersion);
    return verInfo;
  }

  /// <summary>
  /// Rebuilds the database into a temporary file named from the current path and time, moves the
  /// current file aside, then moves the new file into its place.
  /// </summary>
  public void BackupAndReplace() 
  {
    string tempFile = String.Format(StringTable.Text087(), GetFilePath(), DateTime.Now);
    try 
    {
      MigrateTo(tempFile);
      // The rename must come first, because FileInfo.MoveTo throws when the destination exists.
      // SafeRename only logs its own failures, so a failed rename surfaces as an exception from
      // the MoveTo below.
      SafeRename(GetFilePath());
      if (File.Exists(tempFile)) 
      {
        FileInfo fi = new FileInfo(tempFile);
        if (fi.Exists) 
        {
          fi.MoveTo(GetFilePath());
        }
      }
    } 
    catch (Exception) 
    {
      throw;
    }
  }

  /// <summary>
  /// Creating the target runs its constructor, so the temporary file is opened and upgraded before
  /// copying. Rows then move in three passes: rows from LoadElements go to CopyOperationNames, rows
  /// from the statement below go to CopyElements, and operations go to CopyOperations.
  /// </summary>
  private void MigrateTo(string targetFile) 
  {
    MigrationState state = new MigrationState();
    state.SourceDatabase = this;
    Log.Info3(StringTable.Text088());
    state.TargetDatabase = new LocalFileCacheDatabase(targetFile);
    state.CurrentStatement = null;
    LoadElements(new QueryCallback(state.CopyOperationNames));
    Log.Info3(StringTable.Text089());
    state.CurrentStatement = new ParameterizedQuery(StringTable.Text090());
    ExecuteReader(state.CurrentStatement, new QueryCallback(state.CopyElements));
    LoadOperations(new QueryCallback(state.CopyOperations));
    state.TargetDatabase.OpenConnection().Dispose();
  }

  #endregion

  #region Cache

  /// <summary>
  /// Looks up an id stored for the element's virtual path, then runs one of two statements, each
  /// given the element's id and path. Errors are logged, not thrown.
  /// </summary>
  internal void SaveElement(ITimedFile addFile) 
  {
    // The cast is outside the try, so an argument that is not a CachedFileElement throws
    // InvalidCastException to the caller.
    CachedFileElement item = (CachedFileElement)addFile;

    try 
    {
      Guid ID = DbValueConverter.ToGuid(ExecuteScalar(StringTable.Text091(), new object[] { item.GetVirtualPath() }), Guid.Empty);
      // A result equal to the fallback passed to ToGuid counts as not found and takes the second
      // statement, which MigrationState.CopyOperationNames also uses.
      if (ID != Guid.Empty) 
      {
        var param = new ParameterizedQuery(StringTable.Text092(), new object[] { item.GetId(), item.GetVirtualPath() });
        ExecuteStatement(param);
      } 
      else 
      {
        var param = new ParameterizedQuery(StringTable.Text093(), new object[] { item.GetId(), item.GetVirtualPath() });
        ExecuteStatement(param);
      }
    } 
    catch (Exception ex) 
    {
      Log.ErrorFormat4(StringTable.Text094(), ex.Message, ex.StackTrace);
    }
  }

  internal void RemoveElement(string virtualPath) 
  {
    try 
    {
      var param = new ParameterizedQuery(StringTable.Text095(), new object[] { virtualPath });
      ExecuteStatement(param);
    } 
    catch (Exception ex) 
    {
      Log.ErrorFormat4(StringTable.Text096(), ex.Message, ex.StackTrace);
    }
  }

  /// <summary>
  /// Arguments go new path first, then old path, matching the statement's parameter order.
  /// </summary>
  internal void RenameElement(string newVirtualPath, string virtualPath)
  {
    try
    {
      var param = new ParameterizedQuery(StringTable.Text097(), new object[] { newVirtualPath, virtualPath });
      ExecuteStatement(param);
    }
    catch (Exception ex)
    {
      Log.ErrorFormat4(StringTable.Text098(), ex.Message, ex.StackTrace);
    }
  }

  /// <summary>
  /// Unlike the neighbouring writers, this has no try/catch, so statement failures reach the
  /// caller.
  /// </summary>
  internal void PurgeOrphanElements() 
  {
    ExecuteNonQuery(StringTable.Text099(), new object[0]);
  }

  /// <summary>
  /// The callback receives the reader from ExecuteReader and must advance through the rows itself.
  /// </summary>
  internal void LoadElements(QueryCallback localFiles) 
  {      
    ExecuteReader(StringTable.Text100(), localFiles, new object[0]);
  }

  #endregion

  #region LocalFileCacheElementVersion

  /// <summary>
  /// Counts existing rows for the path, handle and file path. A positive count runs the first
  /// statement with the timestamp; otherwise the second runs with all four values. The (long) cast
  /// throws if the scalar is null or not a long, and the catch logs that.
  /// </summary>
  internal void SaveVersion(string virtualPath, IVersionState item) 
  {
    // The cast is outside the try, so an item that is not a VersionFile throws to the caller.
    VersionFile file = (VersionFile)item;
    try {
      var param = new ParameterizedQuery(StringTable.Text101(), new object[] { virtualPath, file.Handle(), file.Path() });
      long count = (long)ExecuteScalar(param);
      if (count > 0L)
        param = new ParameterizedQuery(StringTable.Text102(), new object[] { item.GetTimestamp(), virtualPath, file.Handle() });
      else
        param = new ParameterizedQuery(StringTable.Text103(), new object[] { virtualPath, file.Handle(), file.Path(), item.GetTimestamp() });
      ExecuteStatement(param);
    } catch (Exception ex) {
      Log.Error2(StringTable.Text104(), ex);
    }
  }

  internal void UpdateVersionExpansion(string virtualPath, int version) 
  {
    try 
    {
      var param = new ParameterizedQuery(StringTable.Text105(), new object[] { virtualPath, version });
      ExecuteStatement(param);
    } 
    catch (Exception ex) 
    {
      Log.ErrorFormat4(StringTable.Text106(), ex.Message, ex.StackTrace);
    }
  }

  #endregion

  #region Operations

  /// <summary>
  /// When an exception is passed, only its message is stored against the operation id, any failure
  /// in doing so is dropped silently, and the operation row itself is not written. Otherwise, an
  /// operation row is written with the id, name id, title, upload key and an optional version id.
  /// </summary>
  internal void SaveOperation(IOperation operation, Exception exception = null) 
  {
    try 
    {
      ParameterizedQuery operationParam;
      if (exception != null)
      {
        try { 
          operationParam = new ParameterizedQuery(StringTable.Text107(), new object[] { exception.Message, operation.GetId() });
          ExecuteStatement(operationParam);
        } 
        catch (Exception) { }
        return;
      } 
      Log.DebugFormat4(StringTable.Text108(), operation.GetId(), operation.GetDescription());
      string multipartUploadKey = string.Empty;
      int operationID = -1;
      string operationName = operation.GetDescription();
      // Two descriptions carry a VersionFile remote path whose Path is looked up through the same
      // scalar query to find a version id. Two others carry a TextResult whose remote path becomes
      // the upload key. Any other description keeps the defaults.
      if (operationName != null)
      {
        if (operationName == StringTable.Text046())
        {
          var op = (StateResult)((OperationBase)operation).GetParameters();
          object operationIdObj = ExecuteScalar(StringTable.Text112(), new object[] { ((VersionFile)op.GetRemotePath()).Path() });
          if (operationIdObj != null)
          {
            operationID = DbValueConverter.ToInt32(operationIdObj);
          }
        }
        else if (operationName == StringTable.Text109())
        {
          var op = (PathRequest)((OperationBase)operation).GetParameters();
          object operationIdObj = ExecuteScalar(StringTable.Text112(), new object[] { ((VersionFile)op.GetRemotePath()).Path() });
          if (operationIdObj != null)
          {
            operationID = DbValueConverter.ToInt32(operationIdObj);
          }
        }
        else if (operationName == StringTable.Text110() || operationName == StringTable.Text111())
        {
          multipartUploadKey = ((TextResult)((OperationBase)operation).GetParameters()).GetRemotePath();
        }
      }
      // -1 means no version id was found. The fifth slot is then left null rather than omitted, so
      // the statement still receives five parameters.
      if (operationID == -1)
      {
        object[] values = new object[5];
        values[0] = operation.GetId();
        // The indexer throws KeyNotFoundException for a description missing from the name map; the
        // outer catch logs it, so such an operation is not stored.
        values[1] = GetOperationNameIds()[operation.GetDescription()];
        values[2] = operation.GetTitle();
        values[3] = multipartUploadKey;
        operationParam = CreateStatement(values);
      }
      else
      {
        operationParam = CreateStatement(new object[] { operation.GetId(), GetOperationNameIds()[operation.GetDescription()], operation.GetTitle(), multipartUploadKey, operationID });
      }
      ExecuteStatement(operationParam);
    } 
    catch(Exception ex) 
    {
      Log.ErrorFormat2(StringTable.Text113(), new object[] { operation.GetId(), operation.GetDescription(), ex.Message, ex.StackTrace });
    }
  }

  /// <summary>
  /// Shared by SaveOperation and MigrationState.CopyOperations, so both write operation rows with
  /// the same statement.
  /// </summary>
  public ParameterizedQuery CreateStatement(params object[] parameters)
  {
    return new ParameterizedQuery(StringTable.Text114(), parameters);
  }

  /// <summary>
  /// Runs two statements with the same id, name id and title. The first ignores any failure
  /// outright; the second logs its failure.
  /// </summary>
  internal void ReplaceOperation(IOperation operation) 
  {
    ParameterizedQuery versionParam;
    try 
    {
      versionParam = new ParameterizedQuery(StringTable.Text115(), new object[] { operation.GetId().Value, GetOperationNameIds()[operation.GetDescription()], operation.GetTitle() });
      ExecuteStatement(versionParam);
    } 
    catch (Exception) {}
    ParameterizedQuery operationParam;
    try 
    {
      Log.DebugFormat4(StringTable.Text116(), operation.GetId(), operation.GetDescription());
      operationParam = new ParameterizedQuery(StringTable.Text117(), new object[] { operation.GetId().Value, GetOperationNameIds()[operation.GetDescription()], operation.GetTitle() });
      ExecuteStatement(operationParam);
    } 
    catch (Exception ex) 
    {
      Log.ErrorFormat2(StringTable.Text118(), new object[] { operation.GetId(), operation.GetDescription(), ex.Message, ex.StackTrace });
    }
  }

  internal void LoadOperations(QueryCallback operations) 
  {
    ExecuteReader(StringTable.Text119(), operations, new object[0]);
  }

  internal void LoadVersions(QueryCallback operations) 
  {
    ExecuteReader(StringTable.Text120(), operations, new object[0]);
  }

  internal long ReadCount()
  {
    // Returns -1 when the query fails, which callers can tell apart from a real count of 0.
    long count = -1L;
    try
    {
      count = DbValueConverter.ToInt64(ExecuteScalar(StringTable.Text121(), new object[0]));
    } 
    catch (Exception)
    { 
    }
    return count;
  }

  internal void RecordError(OperationId operationId)
  {
    try
    {
      // The operation id is passed in its string form.
      var param = new ParameterizedQuery(StringTable.Text122(), new object[] { operationId.ToString() });
      ExecuteStatement(param);
    }
    catch (Exception ex)
    {
      Log.Error2(String.Format(StringTable.Text123(), operationId), ex);
    }
  }

  /// <summary>
  /// Tries one statement and, on any exception, the other with the same upload id and operation id;
  /// the error is logged only if both fail. CopyOperations uses the first statement.
  /// </summary>
  internal void RecordFailedOperation(OperationId operationId, string uploadId)
  {
    try
    {
      try
      {
        Log.DebugFormat4(StringTable.Text124(), uploadId, operationId.ToString());
        var param = new ParameterizedQuery(StringTable.Text125(), new object[] { uploadId, operationId.ToString() });
        ExecuteStatement(param);
      }
      catch
      {
        Log.DebugFormat4(StringTable.Text126(), uploadId, operationId.ToString());
        var param = new ParameterizedQuery(StringTable.Text127(), new object[] { uploadId, operationId.ToString() });
        ExecuteStatement(param);
      }
    }
    catch (Exception ex)
    {
      Log.ErrorFormat2(StringTable.Text128(), new object[] { uploadId, operationId.ToString(), ex.Message, ex.StackTrace });
    }
  }

  #endregion

  #region Space

  /// <summary>
  /// Writes size into every Space row; a failure is logged and the method returns normally.
  /// </summary>
  internal void UpdateUsedSizeOfReport(long size)
  {
    try
    {
      var param = new ParameterizedQuery(StringTable.Text129(), new object[] { size });
      ExecuteStatement(param);
    }
    catch (Exception ex)
    {
      Log.Error2(StringTable.Text130(), ex);
    }
  }

  internal void UpdateUsedSizeInSession(long size)
  {
    try
    {
      var param = new ParameterizedQuery(StringTable.Text131(), new object[] { size });
      ExecuteStatement(param);
    }
    catch (Exception ex)
    {
      Log.Error2(StringTable.Text132(), ex);
    }
  }

  /// <summary>
  /// Returns 0 when the query fails or yields no row. UsedSizeReader carries the value out of the
  /// void callback.
  /// </summary>
  internal long ReadUsedSize()
  {
    UsedSizeReader reader = new UsedSizeReader();
    reader.UsedSize = 0L;
    try
    {
      string query = StringTable.Text133();
      ExecuteReader(query, new QueryCallback(reader.ReadUsedSize), new object[0]);
    } 
    catch (Exception)
    { 
    }
    return reader.UsedSize;
  }

  #endregion

  #region Extra

  /// <summary>
  /// Wraps one statement in a single-item list so it runs through the base class's ExecuteBatch.
  /// </summary>
  private void ExecuteStatement(ParameterizedQuery statement)
  {
    List<ParameterizedQuery> statements = new List<ParameterizedQuery>();
    statements.Add(statement);
    ExecuteBatch(statements);
  }

  /// <summary>
  /// Moves an existing file aside to a name built from its path and the current time, after
  /// resetting its attributes. Errors are logged, and FileHelper.ReleaseFile runs on fname whether
  /// or not the move happened.
  /// </summary>
  private static void SafeRename(string fname)
  {
    try
    {
      try
      {
        if (File.Exists(fname))
        {
          FileHelper.ResetAttributes(fname);
          string renameTo = string.Format(StringTable.Text134(), fname, DateTime.Now);
          FileInfo fi = new FileInfo(fname);
          if (fi.Exists)
          {
            fi.MoveTo(renameTo);
          }          
        }
      }
      catch(Exception ex)
      {
        Log.Error2(StringTable.Text135(), ex);
      }
    }
    finally
    {
      FileHelper.ReleaseFile(fname);
    }
  }

  /// <summary>
  /// Adds one entry per row. Dictionary.Add throws on a repeated name, which GetOperationNameIds
  /// turns into a reset cache and a rethrow.
  /// </summary>
  private void ReadOperationNameId(DbDataReader reader) 
  {
    if (reader.HasRows) 
    {
      while (reader.Read()) 
      {
        this.operationNameIds.Add(DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text136()))), DbValueConverter.ToInt32(reader.GetValue(reader.GetOrdinal(StringTable.Text045()))));    
      }      
    }
  }

  /// <summary>
  /// Only the first row is used; with no row, the version is left unchanged.
  /// </summary>
  private void ReadSchemaVersion(DbDataReader reader) 
  {
    if (reader.Read()) 
    {
      SetDatabaseVersion(DbValueConverter.ToInt32(reader[StringTable.Text137()]));
    }
  }

  /// <summary>
  /// Carries the source, the target and the last built statement between the three copy callbacks
  /// used by MigrateTo.
  /// </summary>
  private sealed class MigrationState 
  {
    public LocalFileCacheDatabase TargetDatabase;
    public ParameterizedQuery CurrentStatement;
    public LocalFileCacheDatabase SourceDatabase;

    /// <summary>
    /// For each row, runs on the target the statement SaveElement uses when no id was found, with
    /// two column values converted to strings. A failing row is logged and skipped.
    /// </summary>
    public void CopyOperationNames(DbDataReader reader) 
    {
      Log.Info3(StringTable.Text138());
      if (reader.HasRows) 
      {
        while (reader.Read()) 
        {
          try 
          {
            this.CurrentStatement = new ParameterizedQuery(StringTable.Text093(), new object[] { DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text045()))), DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text047()))) });
            this.TargetDatabase.ExecuteStatement(this.CurrentStatement);   
          } 
          catch (Exception ex) 
          {
            Log.ErrorFormat4(StringTable.Text139(), ex.Message, ex.StackTrace);
          }
        }
      }
    }

    /// <summary>
    /// Each row becomes the statement SaveVersion uses when no matching row exists, filled with
    /// four column values; the ExpansionSize column is looked up by its literal name. Failing rows
    /// are logged and skipped.
    /// </summary>
    public void CopyElements(DbDataReader reader) 
    {
      if (reader.HasRows) 
      {
        while (reader.Read()) 
        {
          try 
          {
            this.TargetDatabase.ExecuteStatement(new ParameterizedQuery(StringTable.Text103(), new object[] { DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text140()))), DbValueConverter.ToInt32(reader.GetValue(reader.GetOrdinal(StringTable.Text040()))), DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text041()))), DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal("ExpansionSize"))) }));
          } 
          catch (Exception ex) 
          {
            Log.ErrorFormat4(StringTable.Text141(), ex.Message, ex.StackTrace);
          }
        }
      }
    }

    /// <summary>
    /// For each row, writes the operation through CreateStatement, then its error message, then its
    /// upload id, using the statements SaveOperation and RecordFailedOperation use. An exception
    /// skips the remaining statements for that row only.
    /// </summary>
    public void CopyOperations(DbDataReader reader) 
    {
      if (reader.HasRows) 
      {
        while (reader.Read()) 
        {
          try 
          {
            Log.Info3(StringTable.Text142());

            this.CurrentStatement = this.SourceDatabase.CreateStatement(new object[] { DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal(StringTable.Text045()))),
              DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal(StringTable.Text143()))), DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text047()))), DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text144()))), DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal(StringTable.Text048()))) });
            this.TargetDatabase.ExecuteStatement(this.CurrentStatement);
            
            this.CurrentStatement = new ParameterizedQuery(StringTable.Text107(), new object[] { DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text145()))), DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal(StringTable.Text045()))) });
            this.TargetDatabase.ExecuteStatement(this.CurrentStatement);

            this.CurrentStatement = new ParameterizedQuery(StringTable.Text125(), new object[] { DbValueConverter.ToStringValue(reader.GetValue(reader.GetOrdinal(StringTable.Text146()))), DbValueConverter.ToInt64(reader.GetValue(reader.GetOrdinal(StringTable.Text045()))) });
            this.TargetDatabase.ExecuteStatement(this.CurrentStatement);
          } 
          catch (Exception ex) 
          {
            Log.ErrorFormat4(StringTable.Text147(), ex.Message, ex.StackTrace);
          }
        }
      }
    }
  }

  private sealed class UsedSizeReader 
  {
    public long UsedSize;

    public void ReadUsedSize(DbDataReader reader) 
    {
      if (reader.Read()) 
      {
        UsedSize = DbValueConverter.ToInt64(reader[StringTable.Text148()]);
      }
    }
  }

  #endregion
}
