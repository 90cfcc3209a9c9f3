/*
 * Mirrors the drive's file cache and its queued operations in a local database, and rebuilds that
 * in-memory state from the database at start. Most public methods return at once while IsActive is
 * false; otherwise each runs one CacheDatabase call inside Execute of a ThreadSafeTimer kept for
 * that kind of write. LoadOnStart fills elements, then their versions, then operations. _isActive,
 * the lazily built CacheDatabase and _folderManager are shared by every path. SetFolderManager
 * must run before LoadOnStart because the filling steps dereference _folderManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using App.Strings;

namespace TorbeRo.Drive.DatabaseCache {
    [Obfuscation]
    internal class DatabaseManager : IDatabaseCache {
        private System.Timers.Timer aTimer;
        
        private bool _isActive;
        /// <summary>
        /// Supplies the file system, file entries and operation factory used while loading. It
        /// stays null until SetFolderManager runs, so a load before then fails in
        /// FillingElementVersionCache and LoadOnStart turns the cache off.
        /// </summary>
        private CachedFileSystemBase _folderManager;

        private string DbFileName { get; set; }

        private string WorkingDataFodler { get; set; }

        /// <summary>
        /// Null until CacheDatabase is first read, and again after IsActive is set to false; the
        /// next read builds a new helper from DbFileName.
        /// </summary>
        private LocalFileCacheDatabase _cacheDatabaseHelper;
        
        public LocalFileCacheDatabase CacheDatabase {
            get {
                // Double-checked: the outer test skips the lock once the helper exists, and the
                // inner test keeps a thread that waited on the lock from building a second
                // instance.
                if (_cacheDatabaseHelper == null) {
                    lock (instanceLock) {
                        if (_cacheDatabaseHelper == null) {
                            _cacheDatabaseHelper = new LocalFileCacheDatabase(DbFileName);
                        }
                    }
                }

                return _cacheDatabaseHelper;
            }
        }

        private readonly ThreadSafeTimer m_counterCheckDataBase = new ThreadSafeTimer("CheckDataBase", true);
        /// <summary>
        /// SaveOperationCache, SaveMultipartUploadId and RetryOperationCache all share this
        /// counter; every other kind of write has its own.
        /// </summary>
        private readonly ThreadSafeTimer m_counterSaveOperationCache = new ThreadSafeTimer("SaveOperationCache", true);
        private readonly ThreadSafeTimer m_counterRemoveOperation = new ThreadSafeTimer("RemoveOperation", true);

        private readonly ThreadSafeTimer m_counterSaveFileCache =
            new ThreadSafeTimer("SaveFileCache", true);

        private readonly ThreadSafeTimer m_counterRemoveFileCache =
            new ThreadSafeTimer("RemoveFileCache", true);

        private readonly ThreadSafeTimer m_counterRenameFileCache =
            new ThreadSafeTimer("RenameFileCache", true);

        private readonly ThreadSafeTimer m_counterSaveFileVersionCache =
            new ThreadSafeTimer("SaveFileVersionCache", true);

        private readonly ThreadSafeTimer m_counterRemoveFileVersionCache =
            new ThreadSafeTimer("RemoveFileVersionCache", true);

        private object instanceLock = new object();

        /// <summary>
        /// Only stores the two paths; no database is opened until CacheDatabase is first read.
        /// </summary>
        public DatabaseManager (string dbFileName, string workingDataFodler) {
            DbFileName = dbFileName;
            WorkingDataFodler = workingDataFodler;
            // Registers the handler that switches the cache off when the mounter raises its
            // suspended event.
            MountRegistry.GetMounter().AddSuspended(new EventHandler<EventArgs>(OperationManager_SuspendOperations));
        }


        public bool IsActive {
            get {
                return _isActive;
            }
            // An empty file name or folder is only logged; the new value is still applied.
            set {
                if (string.IsNullOrEmpty(DbFileName))
                    Log.Error3("Database cashe file name is not defined.");
                if (string.IsNullOrEmpty(WorkingDataFodler))
                    Log.Error3("Database cashe Working data fodler is not defined.");

                _isActive = value;
                // Reading CacheDatabase here builds the helper when the cache is enabled.
                if (value && CacheDatabase == null) {
                    _isActive = false;
                }
                // Disabling drops the helper, so enabling again opens a new one from DbFileName.
                if (!_isActive) {
                    _cacheDatabaseHelper = null;
                }
                Log.InfoFormat5("Database cache {0}", _isActive ? "enabled" : "disabled");
            }
        }

        public void SetFolderManager (CachedFileSystemBase fodlerManager) {
            if (fodlerManager == null)
                throw new ArgumentNullException("folderManager");

            _folderManager = fodlerManager;
        }

        public void SaveOperationCache(IOperation op, Exception e = null) {
            if (!IsActive)
                return;

            // Only operations whose description is a key of the operation name map are stored; any
            // other operation is skipped without a log. GetOperationNameIds is called on every
            // save.
            if (CacheDatabase.GetOperationNameIds().Keys.Contains(op.GetDescription())) {
                m_counterSaveOperationCache.Execute(() => CacheDatabase.SaveOperation(op, e));
            }
        }

        public void SaveMultipartUploadId(OperationId operationId, string uploadId) {
            if (!IsActive)
                return;

            try {
                m_counterSaveOperationCache.Execute(() => CacheDatabase.RecordFailedOperation(operationId, uploadId));
            }
            catch (Exception ex) {
                // Unlike the other writers, a failure here is logged and rethrown to the caller.
                Log.Error2("Save Multipart UploadId database cache error.", ex);
                throw;
            }
        }

        public void RemoveOperation(IOperation op) {
            if (!IsActive)
                return;

            if (CacheDatabase.GetOperationNameIds().Keys.Contains(op.GetDescription())) {
                // Same name filter as SaveOperationCache, so operation kinds missing from the map
                // are never touched in the database.
                m_counterRemoveOperation.Execute(() => CacheDatabase.ReplaceOperation(op));
            }
        }

        public void SaveFileCache(ITimedFile fileCache) {
            if (!IsActive)
                return;

            // No name filter applies to file writes; each call goes straight to CacheDatabase.
            m_counterSaveFileCache.Execute(() => CacheDatabase.SaveElement(fileCache));
        }

        public void RemoveFileCache(string virtualPath) {
            if (!IsActive)
                return;

            m_counterRemoveFileCache.Execute(() => CacheDatabase.RemoveElement(virtualPath));
        }

        public void RenameFileCache(string oldVirtualPath, string newVirtualPath) {
            if (!IsActive)
                return;

            m_counterRenameFileCache.Execute(() => CacheDatabase.RenameElement(newVirtualPath, oldVirtualPath));
        }

        public void SaveFileVersionCache(string parentFileName, IVersionState verFile) {
            if (!IsActive)
                return;

            m_counterSaveFileVersionCache.Execute(() => CacheDatabase.SaveVersion(parentFileName, verFile));
        }

        public void RemoveFileVersionCache(string parentFile, int versionNumber) {
            if (!IsActive)
                return;

            m_counterRemoveFileVersionCache.Execute(() => CacheDatabase.UpdateVersionExpansion(parentFile, versionNumber));
        }

        public void LoadOnStart() {
            try {
                // The IsActive check sits inside the try, so an inactive cache returns before
                // anything is loaded or logged.
                if (!IsActive)
                    return;

                FillingMemoryCache();

                Log.Info3("Database cache is load.");
            }
            catch (Exception ex) {
                // Error code 8 is checked through reflection, so that this file needs no
                // compile-time SQLite reference. Only this code gets a backup-and-replace
                // retry. Any other error is logged and turns the cache off.
                if (ex.GetType().Name == "SQLiteException" && (int)ex.GetType().GetProperty("ErrorCode").GetValue(ex, null) == 8) {
                    Log.Error2(string.Format("Database {0} cache is busy.", DbFileName), ex);
                    try {
                        ((SqlDatabase)CacheDatabase).B().Dispose();
                        CacheDatabase.BackupAndReplace();
                        FillingMemoryCache();
                    } catch (Exception exx) {
                        Log.Error2(string.Format("Error use of the database.\rLook permissions to the directory database '{0}'", System.IO.Path.GetDirectoryName(DbFileName)), exx);

                        // Only the field is cleared, so the helper stays in place, unlike setting
                        // IsActive to false.
                        _isActive = false;
                    }
                }
                else {
                    Log.ErrorFormat4("Loading error database cache: {0}\r{1}.", ex.Message, ex.StackTrace);
                    _isActive = false;
                }
            }
        }

        public void RetryOperationCache(OperationId operationId) {
            if (!IsActive)
                return;

            m_counterSaveOperationCache.Execute(() => CacheDatabase.RecordError(operationId));
        }

        /// <summary>
        /// These three size accessors skip the IsActive check, so they reach the database even
        /// while the cache is off and rebuild the helper if it was dropped.
        /// </summary>
        public void SetUsedSizeOfReport(long newValue) {
            CacheDatabase.UpdateUsedSizeOfReport(newValue);
        }

        public void SetUsedSizeInSesion(long newValue) {
            CacheDatabase.UpdateUsedSizeInSession(newValue);
        }

        public long GetUsedSpaceOutsideReport() {
            return CacheDatabase.ReadUsedSize();
        }
        #region private methods
        /// <summary>
        /// Operations come last because GetCacheVersion4Operation throws unless the file and its
        /// version can already be found in the cache file system.
        /// </summary>
        private void FillingMemoryCache() {
            FillingElementCache();
            FillingElementVersionCache();
            FillingOperationCache();
        }
        private void FillingElementCache() {
            Log.Debug3("Load FileCacheElement from database cache.");

            // PurgeOrphanElements runs first, so the reader sees the element table as it stands
            // after that purge.
            CacheDatabase.PurgeOrphanElements();
            CacheDatabase.LoadElements(delegate(System.Data.Common.DbDataReader reader) {
                if (reader.HasRows) {
                    while (reader.Read()) {
                        // Each row has its own try: a row that fails is logged and the remaining
                        // rows still load.
                        try {
                            var fileAddInfo = new FileElementInfo {
                                DataFolder = WorkingDataFodler,
                                UniqueElementFileName = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("ID"))),
                                VirtualPath = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("VirtualPath")))
                            };

                            // Entries are registered with size 0; FileElementInfo carries the
                            // element id, the virtual path and the working data folder.
                            _folderManager.AddFileEntry(fileAddInfo.VirtualPath, 0, fileAddInfo);

                            Log.DebugFormat4("Load \"{0}\" VirtualPath=\"{1}\".", fileAddInfo.UniqueElementFileName, fileAddInfo.VirtualPath);
                        } catch (Exception ex) {
                            Log.ErrorFormat4("Loading LocalFileCacheElement error: {0}\\r{1}.", ex.Message, ex.StackTrace);
                        }
                    }
                }
            });
        }
        private void FillingElementVersionCache() {
            Log.Debug3("Load FileCacheElementVersion from database cache.");
            var excepVersions = new List<string>();

            var fileEnumerator = ((CacheFileSystem)_folderManager.FileSystem).GetFiles();
            while (fileEnumerator.MoveNext()) {
                KeyValuePair<string, CachedFileElement> kvpFile = fileEnumerator.Current;
                // Starts at -1 and is raised before use, so one file's versions get 0, 1, 2 and so
                // on in Version order; it resets for each file.
                int annotation = -1;

                // The parent key is lowercased for the match, and rows come back sorted by
                // Version.
                var sqlCmd = new ParameterizedQuery("select * from LocalFileCacheElementVersion where ParentElementID=? order by Version", new object[] { kvpFile.Value.GetKey().ToLower() });
                CacheDatabase.A(sqlCmd, delegate(System.Data.Common.DbDataReader reader) {
                    if (reader.HasRows) {
                        while (reader.Read()) {
                            try {
                                annotation++;
                                VersionFile localFileCacheElementVersion =
                                    kvpFile.Value.RestoreVersion(
                                        DbValueConverter.A(reader.GetValue(reader.GetOrdinal("Version"))),
                                        DbValueConverter.d(reader.GetValue(reader.GetOrdinal("FileName"))),
                                        annotation, false);

                                localFileCacheElementVersion.SetTimestamp(DbValueConverter.b(reader.GetValue(reader.GetOrdinal("ExpansionSize"))));
                                localFileCacheElementVersion.OnSizeChanged(localFileCacheElementVersion.GetTimestamp());
                                localFileCacheElementVersion.SetValid(true);
                                // Only rows that restore without error add their FileName to the
                                // keep list, so the file of a failing row is deleted from disk
                                // below.
                                excepVersions.Add(DbValueConverter.d(reader.GetValue(reader.GetOrdinal("FileName"))));
                                Log.DebugFormat4("Load \"{0}\" ElementID=\"{1}\".", kvpFile.Key, localFileCacheElementVersion.Path());
                            }
                            catch (Exception ex) {
                                Log.Error2("Loading LocalFileCacheElementVersion error: {0}\\r{1}.", ex);
                            }
                        }
                    }
                });
            }

            // Remove unsed files cashed data:
            var files = Directory.GetFiles(((CacheFileSystem)_folderManager.FileSystem).GetFolder());
            // Every file in the cache folder that is not on the keep list is deleted.
            // Directory.GetFiles returns paths joined with the folder and Contains compares
            // strings exactly, so a stored FileName must match that form and case. Example: folder
            // holds X\a and X\b, list holds X\a, so only X\b is removed; with an empty list every
            // file goes.
            if (files.Length > 0) {
                var enumeratorFilesList = excepVersions.Count > 0 ? files.Where(f => !excepVersions.Contains(f)).GetEnumerator() : files.GetEnumerator();
                while (enumeratorFilesList.MoveNext()) {
                    try {
                        // A delete failure is logged for that file and the loop moves on.
                        File.Delete(enumeratorFilesList.Current.ToString());
                        Log.DebugFormat5("Removed unused file cache {0}.", enumeratorFilesList.Current);
                    }
                    catch (Exception ex) {
                        Log.ErrorFormat3("Error deleting non used file {0}: {1}\r{2}.", enumeratorFilesList.Current, ex.Message, ex.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// CreateUploadOperation runs before LoadCacheOperations, and the id generator is reset
        /// again afterwards from the value ReadCount returns at that point.
        /// </summary>
        private void FillingOperationCache() {
            Log.Debug3("Load Operation from database cache.");

            // add Create Upload Operation
            CreateUploadOperation();

            // add other operations
            LoadCacheOperations();

            SetMaxOperationId();
        }

        private void SetMaxOperationId() {
            var maxOperationId = CacheDatabase.ReadCount();
            // A negative ReadCount leaves IdGenerator untouched.
            if (maxOperationId >= 0) {
                IdGenerator.Reset(maxOperationId);
                Log.DebugFormat5("Set OperationIdGenerator = {0}.", maxOperationId);
            }
        }

        private void LoadCacheOperations() {
            CacheDatabase.LoadOperations(delegate(System.Data.Common.DbDataReader reader) {
                if (reader.HasRows) {
                    while (reader.Read()) {
                        // A row whose ID already belongs to an operation in
                        // PendingOperationRegistry is skipped and not handed to the mounter again;
                        // the reader value is read once per pending entry.
                        PendingOperation[] pendingOperations = PendingOperationRegistry.GetInstance().GetPending().Where(pending => pending.GetId() == DbValueConverter.b(reader.GetValue(reader.GetOrdinal(StringTable.Text045())))).ToArray();
                        if (pendingOperations.Length == 0) {
                            // GetOperationInfo is outside the try, so a bad column here is not
                            // caught by this loop and leaves the callback.
                            var opInfo = GetOperationInfo(reader);

                            IOperation op = null;
                            try {
                                // Names missing from the name map, or outside the seven cases
                                // below, leave op null and end in SubmitFailedCommand.
                                if (CacheDatabase.GetOperationNameIds().Keys.Contains(opInfo.OperationName)) {
                                    switch (opInfo.OperationName) {
                                        case "CreateFolder":
                                            op = ((CachedOperationFactory)_folderManager).CreateNewFolder(opInfo.VirtualPath, opInfo.ID);
                                            break;
                                        case "DeleteFile":
                                            op = ((CachedOperationFactory)_folderManager).CreateFileDelete(opInfo.VirtualPath, opInfo.ID);
                                            break;
                                        case "DeleteFolder":
                                            op = ((CachedOperationFactory)_folderManager).CreateFolderDelete(opInfo.VirtualPath, opInfo.ID);
                                            break;
                                        case "MoveFile":
                                            op = ((CachedOperationFactory)_folderManager).CreateFileMove(opInfo.VirtualPath, opInfo.NewVirtualPath, opInfo.ID, opInfo.UploadID);
                                            break;
                                        case "MoveFolder":
                                            op = ((CachedOperationFactory)_folderManager).CreateFolderMove(opInfo.VirtualPath, opInfo.NewVirtualPath, opInfo.ID);
                                            break;
                                        case "DownloadFile": {
                                            // Throws when the version file is gone from disk or
                                            // from the cache; the catch below turns that into an
                                            // error operation.
                                            VersionFile cacheVersion = GetCacheVersion4Operation(opInfo.VirtualPath, opInfo.VersionFileName);
                                            op = ((CachedOperationFactory)_folderManager).CreateDownload(opInfo.VirtualPath, cacheVersion, opInfo.ID);
                                            break;
                                        }
                                        case "UploadFile": {
                                            VersionFile cacheVersion = GetCacheVersion4Operation(opInfo.VirtualPath, opInfo.VersionFileName);
                                            op = ((CachedOperationFactory)_folderManager).CreateUpload(opInfo.VirtualPath, cacheVersion, opInfo.ID, opInfo.UploadID);
                                            break;
                                        }
                                    }
                                }

                                    // A recovered operation gets the stored error through Fq, null
                                    // when the row had no message, and then goes to the mounter.
                                    if (op != null) {
                                        ((TorbeRo.Client.Command.CommandBase)op).Fq(opInfo.Error);
                                        MountRegistry.GetMounter().Handle(op);
                                    } else {
                                        SubmitFailedCommand(opInfo);
                                    }
                                }
                            catch (Exception ex) {
                                Log.Error2(string.Format("Recovering operation \"{0}\" error.", opInfo.OperationName), ex);
                                SubmitFailedCommand(opInfo, ex);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Every column is looked up by name, so GetOrdinal fails when any of these columns is
        /// missing from the result.
        /// </summary>
        private DatabaseOperationInfo GetOperationInfo(System.Data.Common.DbDataReader reader) {
            return new DatabaseOperationInfo {
                ID = DbValueConverter.b(reader.GetValue(reader.GetOrdinal("ID"))),
                VirtualPath = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("VirtualPath"))),
                NewVirtualPath = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("NewVirtualPath"))),
                OperationName = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("OperationName"))),
                VersionFileName = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("VersionFileName"))),
                ErrorMessage = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("ErrorMessage"))),
                UploadID = DbValueConverter.d(reader.GetValue(reader.GetOrdinal("UploadID")))
            };
        }

        private void SubmitFailedCommand(DatabaseOperationInfo opInfo, Exception ex = null) {
            Log.ErrorFormat5("Recovering operation \"{0}\" are not possible.", opInfo.OperationName);

            // The exception's message wins over the stored one; example: stored "Timeout" with no
            // exception gives "Restore operation is not possible. Timeout".
            string errMessage = ex != null ? ex.Message : opInfo.ErrorMessage;
            opInfo.ErrorMessage = string.Format("Restore operation is not possible. {0}", errMessage);
            // opInfo.Error is read after the rewrite, so the error operation carries the prefixed
            // message in a new Exception.
            IOperation op = ((CachedOperationFactory)_folderManager).CreateErrorOperation(opInfo.OperationName, opInfo.VirtualPath, opInfo.ID, opInfo.Error);
            MountRegistry.GetMounter().Handle(op);
        }

        /// <summary>
        /// Checks run from disk to cache: the version file must exist on disk, the virtual path
        /// must resolve to a cached file, and that file must hold a version with this file name;
        /// each miss throws.
        /// </summary>
        private VersionFile GetCacheVersion4Operation(string VirtualPath, string VersionFileName) {
            if (!File.Exists(VersionFileName))
                throw new Exception(string.Format("Version file not found in the directory file cache: '{0}'", VersionFileName));

            var cacheFile = ((CacheFileSystem)_folderManager.FileSystem).GetFile(VirtualPath);
            if (cacheFile == null)
                throw new Exception(string.Format("File not found in the cache: '{0}'", VirtualPath));

            var cacheFileVersion = cacheFile.FindVersion(VersionFileName);
            if (cacheFileVersion == null)
                throw new Exception(string.Format("Version file not found in the cache: '{0}'", VirtualPath));

            return cacheFileVersion;
        }
        #endregion

        /// <summary>
        /// Create Upload Operation Missed in Cache
        /// </summary>
        private void CreateUploadOperation() {
            // Reset first so the ids drawn by IdGenerator.Next for the new rows follow the value
            // ReadCount gives.
            SetMaxOperationId();

            // Statements are collected during the read and run together through A after it ends; a
            // row that fails, such as one whose name key is missing from the map, is logged and
            // skipped.
            var opList = new List<ParameterizedQuery>();
            CacheDatabase.LoadVersions(delegate(System.Data.Common.DbDataReader reader) {
                if (reader.HasRows) {
                    while (reader.Read()) {
                        try {
                            // Each statement gets a fresh id, the name id looked up by
                            // StringTable.Text046(), the row's virtual path, an empty string and
                            // the version id.
                            opList.Add(CacheDatabase.CreateStatement(new object[] {
											IdGenerator.Next().Value,
											CacheDatabase.GetOperationNameIds()[StringTable.Text046()],
											DbValueConverter.d(reader.GetValue(reader.GetOrdinal("VirtualPath"))),
											"",
											DbValueConverter.A(reader.GetValue(reader.GetOrdinal("VersionID")))
										}));
                        }
                        catch (Exception ex) {
                            Log.ErrorFormat4("CreateOperation error.", ex.Message, ex.StackTrace);
                        }
                    }
                }
            });
            // A batch failure is logged and not rethrown, so loading goes on to
            // LoadCacheOperations.
            try {
                CacheDatabase.A(opList);
            }
            catch (Exception ex) {
                Log.ErrorFormat4("CreateUploadOperation resulted in an error: {0}\r{1}.", ex.Message, ex.StackTrace);
            }
        }

        private void OperationManager_SuspendOperations(object sender, EventArgs args) {
            // Writes the field and bypasses the IsActive setter, so the helper is kept and no
            // state change is logged.
            _isActive = false;
        }

        #region PerfCounter
        /// <summary>
        /// Logs one block per counter, in the order the fields are declared.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e) {
            LogCounter(m_counterCheckDataBase);
            LogCounter(m_counterSaveOperationCache);
            LogCounter(m_counterRemoveOperation);
            LogCounter(m_counterSaveFileCache);
            LogCounter(m_counterRemoveFileCache);
            LogCounter(m_counterRenameFileCache);
            LogCounter(m_counterSaveFileVersionCache);
            LogCounter(m_counterRemoveFileVersionCache);
        }

        private void LogCounter(ThreadSafeTimer counter) {
            var stat = new System.Text.StringBuilder();

            // The rate is GetFreeBytes divided by the age in seconds as a double; 120 over 60 s
            // gives 2, and an age of zero yields Infinity or NaN rather than an exception.
            stat.AppendFormat("{0} ({1} count/sec)\n", counter.GetName(), counter.GetFreeBytes() / counter.GetAge().TotalSeconds);
            stat.AppendFormat("\tTotalTime = {0} sec\n", counter.GetAge().TotalSeconds);
            stat.AppendFormat("\tTotalCount = {0} \n", counter.GetFreeBytes());
            stat.AppendFormat("\tSuccessCount = {0} \n", counter.GetTotalBytes());
            stat.AppendFormat("\tErrorCount = {0} \r\n", counter.GetUsedBytes());

            Log.Warn3(stat.ToString());
        }
        #endregion
    }
}
