/*
 * Maps a mounted drive onto a folder of a cloud connection and serves the drive's file operations
 * through a cached operation layer. The constructor normalizes the root folder, copies option
 * flags from the cache settings, and builds a per-drive file cache folder and database cache. It
 * then hands them to a CachedOperationFactory, which almost every later call delegates to. Drive
 * paths are checked and turned into cloud paths by joining their backslash-separated segments onto
 * the root folder. Names go through EncodeName and DecodeName for characters that need escaping,
 * and a StorageQuota set later feeds used-space changes back to the owning DriveFile as progress
 * events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using App.Strings;
using TorbeRo.Base.Encryption;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Utils;
using TorbeRo.Drive.WebService.MBS;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

public class CloudFileSystem : FileSystemBase, IPathMapper
{
    private DriveFile driveSystem;
    private CloudConnection client;
    private string rootFolderPath;
    /// <summary>
    /// Null until SetBackupDestination runs; DriveFile checks it before every quota or size query.
    /// </summary>
    private StorageQuota quota;
    /// <summary>
    /// Built last in the constructor; file operations below delegate to it, several through a cast
    /// to CachedFileSystemBase.
    /// </summary>
    private CachedOperationFactory provider;

    #region Settings

    EncryptionSettings _encryptionSettings;
    public EncryptionSettings GetEncryptionSettings
    {
        get
        {
            return _encryptionSettings;
        }
        private set
        {
            _encryptionSettings = value;
        }
    }

    /// <summary>
    /// Set from settings.IsSigned, which DriveSettings backs with its SSE flag; stays false when no
    /// settings are given.
    /// </summary>
    bool _useSSE = false;
    public bool UsesSse
    {
        get
        {
            return _useSSE;
        }
        private set
        {
            _useSSE = value;
        }
    }

    /// <summary>
    /// Set from settings.IsVerified, which DriveSettings backs with its compression flag.
    /// </summary>
    bool _useCompression = false;
    public bool UsesCompression
    {
        get
        {
            return _useCompression;
        }
        private set
        {
            _useCompression = value;
        }
    }

    /// <summary>
    /// Set from settings.IsEncrypted, which DriveSettings backs with its
    /// last-modified-from-metadata flag.
    /// </summary>
    bool _useLastModified = false;
    public bool UsesLastModified
    {
        get
        {
            return _useLastModified;
        }
        private set
        {
            _useLastModified = value;
        }
    }

    /// <summary>
    /// True when settings.IsLocked is set, otherwise true only when compression or encryption is in
    /// use.
    /// </summary>
    bool _decompressAndDecrypt = false;
    public bool DecompressesAndDecrypts
    {
        get
        {
            return _decompressAndDecrypt;
        }
        private set
        {
            _decompressAndDecrypt = value;
        }
    }
    #endregion

    public CloudConnection GetConnection
    {
        get
        {
            return this.client;
        }
    }

    public CloudFileSystem(CloudConnection client, string rootFolder,
        CacheSettings settings, DriveFile driveSystem)
    {
        if (driveSystem == null)
        {
            throw new ArgumentNullException(StringTable.Text014);
        }
        if (client == null)
        {
            throw new ArgumentNullException(StringTable.Text015);
        }
        this.driveSystem = driveSystem;
        this.client = client;
        // The root folder path always starts with the Text016 prefix: a null or empty root becomes
        // the prefix alone, and any other root gets it prepended unless it already begins with it.
        if (string.IsNullOrEmpty(rootFolder))
        {
            this.rootFolderPath = StringTable.Text016;
        }
        else
        {
            if (!rootFolder.StartsWith(StringTable.Text016))
            {
                this.rootFolderPath = StringTable.Text016 + rootFolder;
            }
            else
            {
                this.rootFolderPath = rootFolder;
            }
        }

        // Runs only when an owner id exists and the provider can create empty folders; its return
        // value is not kept.
        if (AppContext.HasOwnerId && this.client.Provider.IsEmptyFolderCreationSupported)
        {
            MbsHelper.GetFolderDestination(this.client, rootFolderPath);
        }

        string fileCacheDirectory = CacheOptions.DefaultFileCacheDirectory;
        // Without settings, the folder cache expiry is left as it is, the default cache directory
        // is used and every option flag stays false.
        if (settings != null)
        {
            // Expiry is assigned through the FolderCacheEntry type rather than this instance, so
            // the value is shared with any other drive in the process.
            FolderCacheEntry.Expiry = settings.FolderCacheExpirationTime;

            if (!string.IsNullOrEmpty(settings.FileCacheDirectory))
            {
                fileCacheDirectory = settings.FileCacheDirectory;
            }
            this.GetEncryptionSettings = settings.GetEncryptionSettings;
            this.UsesSse = settings.IsSigned;
            this.UsesCompression = settings.IsVerified;
            // Example: IsLocked false with compression on and no encryption gives
            // DecompressesAndDecrypts true; with all three off it is false.
            var hasEncryption = this.UsesCompression || EncryptionSettings.IsEncryptionUsed(this.GetEncryptionSettings);
            this.UsesLastModified = settings.IsEncrypted;
            this.DecompressesAndDecrypts = settings.IsLocked ? true : hasEncryption;
        }

        // Environment variables are expanded, then the drive's VersionText is appended as a
        // subfolder so each drive id caches into its own folder. DriveFile assigns its id before
        // constructing this object, which this step relies on.
        fileCacheDirectory = PathBuilder.Combine(Environment.ExpandEnvironmentVariables(fileCacheDirectory), this.driveSystem.VersionText);

        Log.InfoFormat5(StringTable.Text017, fileCacheDirectory);

        ILogStore logStore = new ResourceCache();
        ICloudFileSystem cacheFileSystem = new CacheFileSystem(fileCacheDirectory, false);
        // The database folder likewise combines the shared DatabaseCacheSetting.dbFolderName with
        // VersionText plus a suffix, giving one database location per drive id.
        string dbFolderName = PathBuilder.Combine(DatabaseCacheSetting.dbFolderName,
            driveSystem.VersionText + StringTable.Text018);

        // The file cache must be built first because the database manager takes its
        // DatabaseSettings, reached through a cast to CacheFileSystem. The drive's persistence
        // option switches the database cache on or off.
        IDatabaseCache cachedDBManager = new DatabaseManager(dbFolderName, ((CacheFileSystem)cacheFileSystem).DatabaseSettings);
        cachedDBManager.IsActive = ((IPersistenceOptions)driveSystem).DBCacheEnabled;
        this.provider = new CachedOperationFactory(this, logStore, cacheFileSystem, cachedDBManager);
    }

    /// <summary>
    /// Get Database cache manager object. Need to use it indirectly. 
    /// This is internal method, not a public property, since the public client does not require this.
    /// </summary>
    /// <returns></returns>
    internal IDatabaseCache GetCacheDatabase()
    {
        return this.provider.DatabaseCache;
    }

    /// <summary>
    /// Returns the owner's drive letter, which is the default char until DriveFile.SetDriveLetter
    /// has run.
    /// </summary>
    public char ExceptionMapper()
    {
        return driveSystem.DriveLetter;
    }

    public DriveFile GetOwner()
    {
        return this.driveSystem;
    }

    public string RootPath
    {
        get { return rootFolderPath; }
    }

    /// <summary>
    /// Only an exact match counts as the root, whereas GetFilePath only requires a path to start
    /// with the same text.
    /// </summary>
    private bool TestRoot(string path)
    {
        return path == StringTable.Text019;
    }

    /// <summary>
    /// Validates a drive path and builds the cloud path without decoding names; ToVirtualPath does
    /// the same but runs DecodeName on each segment.
    /// </summary>
    private string GetFilePath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentOutOfRangeException(StringTable.Text020);
        }
        if (!path.StartsWith(StringTable.Text019))
        {
            throw new ArgumentOutOfRangeException(StringTable.Text021);
        }

        // Empty segments are dropped, so doubled or trailing backslashes add nothing, and the
        // delimiter is added only when the path so far does not already end with it. Example: a
        // root not ending in the delimiter plus segments a and b gives root, delimiter, a,
        // delimiter, b. A path with no segments returns the root unchanged.
        string[] items = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        string candicate = this.rootFolderPath;
        string delimiter = this.client.Provider.DefaultPathDelimiter.ToString();

        foreach (string item in items)
        {
            if (!candicate.EndsWith(delimiter))
            {
                candicate = candicate + delimiter;
            }
            candicate = candicate + item;
        }
        return candicate;
    }

    #region FileSystemBase members

    /// <summary>
    /// The cache entry is added first because the handle is created with openWriter true and looks
    /// up the file item at once, throwing if no entry exists.
    /// </summary>
    public FileHandleBase CreateFile(string path, uint creationDisposition, FileAttributes creationAttributes, uint desiredAccess)
    {
        ((CachedFileSystemBase)this.provider).AddFileEntry(path, creationAttributes, null);
        return new WritableFileHandle(path, this.provider, true);
    }

    public IFileHandle CreateDirectory(string path, uint creationDisposition, FileAttributes creationAttributes, uint desiredAccess)
    {
        this.provider.CreateFolder(path, creationAttributes, this.driveSystem);
        return new EmptyFileHandle(null);
    }

    public IFileHandle OpenFile(string path, uint creationDisposition, uint desiredAccess)
    {
        // The root is answered from the client directly, without consulting the cache.
        if (this.TestRoot(path))
        {
            return new EmptyFileHandle(this.client.GetFolder(this.rootFolderPath, true));
        }

        // Called only for its checks, which throw for an empty path or one lacking the required
        // prefix; the built path is discarded.
        GetFilePath(path);

        CacheValue entry = null;
        entry = ((CachedFileSystemBase)this.provider).GetItem(path, this.driveSystem);

        if (entry == null)
        {
            throw ErrorFactory.FileNotFound();
        }
        // Folders get an empty handle, while files get a handle with openWriter false, so nothing
        // is opened until the first read or write.
        if (entry.GetMetadata().Folder)
        {
            return new EmptyFileHandle(null);
        }
        return new WritableFileHandle(path, this.provider, false);
    }

    public IEnumerator<CacheValue> EnumerateChildren(string fileName, string pattern)
    {
        return this.provider.EnumerateItems(fileName, pattern);
    }

    public CacheValue GetItem(string path)
    {
        CacheValue res = ((CachedFileSystemBase)this.provider).GetItem(path, this.driveSystem);
        return res;
    }

    public bool Exists(string path)
    {
        return this.provider.IsItemCached(path, this.driveSystem);
    }

    /// <summary>
    /// These checks inspect no path and always succeed.
    /// </summary>
    public bool CanDelete(string path)
    {
        return true;
    }

    public bool CanRename(string path)
    {
        return true;
    }

    public void Delete(string path)
    {
        this.provider.DeleteFile(path, this.driveSystem);
    }

    public void RemoveDirectory(string path)
    {
        this.provider.DeleteFolder(path, this.driveSystem);
    }

    public void Reset()
    {
    }

    public void Rename(string oldPath, string newPath)
    {
        this.provider.MoveItem(oldPath, newPath, this.driveSystem);
    }

    public void Copy(string oldPath, string newPath)
    {
        this.provider.RenameItem(oldPath, newPath, this.driveSystem);
    }

    public void SetDriveLetter(char driveLetter)
    {
    }
    #endregion

    #region IPathMapper members

    /// <summary>
    /// Example: a segment a%3Ab becomes a:b in the cloud path, because each segment is decoded
    /// before it is joined.
    /// </summary>
    public string ToVirtualPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentOutOfRangeException(StringTable.Text020);
        }
        if (!path.StartsWith(StringTable.Text019))
        {
            throw new ArgumentOutOfRangeException(StringTable.Text021);
        }

        string[] items = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        string candicate = this.rootFolderPath;
        string delimiter = this.client.Provider.DefaultPathDelimiter.ToString();

        foreach (string item in items)
        {
            if (!candicate.EndsWith(delimiter))
            {
                candicate = candicate + delimiter;
            }
            candicate = candicate + this.DecodeName(item);
        }
        return candicate;
    }

    /// <summary>
    /// Encodes a single name, not a whole path: a backslash inside it is replaced like any other
    /// reserved character.
    /// </summary>
    public string ToNativePath(string path)
    {
        return EncodeName(path);
    }
    #endregion

    /// <summary>
    /// Accepts only digits and uppercase A-F and returns -1 for anything else; DecodeName
    /// upper-cases the low digit before calling it.
    /// </summary>
    private static int HexDigit(char c)
    {
        if (c >= '0' && c <= '9')
        {
            return c - '0';
        }
        if (c >= 'A' && c <= 'F')
        {
            return c - 'A' + 10;
        }
        return -1;
    }

    /// <summary>
    /// Scans left to right and treats a '%' followed by at least two more characters as an escape,
    /// keyed on the first (high) character and then the upper-cased second (low) character. A
    /// recognized escape consumes three characters. An unrecognized one appends a table string and
    /// resumes one or two characters later, so the remaining characters are still copied.
    /// </summary>
    private string DecodeName(string name)
    {
        StringBuilder result = new StringBuilder(name.Length);
        for (int index = 0; index < name.Length; index++)
        {
            // Example: in abc% or ab%1, the '%' is copied literally because fewer than two
            // characters follow it.
            if (name[index] != '%' || name.Length - index <= 2)
            {
                result.Append(name[index]);
                continue;
            }

            char high = name[index + 1];
            char low = char.ToUpper(name[index + 2]);
            // True when this escape forms the last three characters of the name, which decides how
            // %20 and %2E decode.
            bool last = index == name.Length - 3;
            switch (high)
            {
                // A high digit of 0 or 1 with a hex low digit yields a control character from 0x00
                // to 0x1F. Example: %1F gives 1*16 + 15 = 31. A non-hex low digit appends a table
                // string and advances one, so the low character is copied on the next pass.
                case '0':
                case '1':
                    int value = HexDigit(low);
                    if (value < 0)
                    {
                        result.Append(high == '0' ? StringTable.Text022 : StringTable.Text023);
                        index++;
                    }
                    else
                    {
                        result.Append((char)((high - '0') * 16 + value));
                        index += 2;
                    }
                    continue;
                case '2':
                    // Low digits are upper-cased first, so %2a decodes to '*' and %3c to '<'.
                    switch (low)
                    {
                        case '2':
                            result.Append('"');
                            index += 2;
                            continue;
                        case 'A':
                            result.Append('*');
                            index += 2;
                            continue;
                        case 'F':
                            result.Append('/');
                            index += 2;
                            continue;
                        // A trailing %20 or %2E becomes a space or dot, matching EncodeName's
                        // escaping of a final space or dot. Elsewhere a table string is appended
                        // instead, followed by the raw low character for %2E.
                        case '0':
                            if (last)
                            {
                                result.Append(' ');
                            }
                            else
                            {
                                result.Append(StringTable.Text024);
                            }
                            index += 2;
                            continue;
                        case 'E':
                            if (last)
                            {
                                result.Append('.');
                            }
                            else
                            {
                                result.Append(StringTable.Text025).Append(name[index + 2]);
                            }
                            index += 2;
                            continue;
                        // Other low digits append a table string and advance one, so the low
                        // character is read again as ordinary text.
                        default:
                            result.Append(StringTable.Text025);
                            index++;
                            continue;
                    }
                case '3':
                    switch (low)
                    {
                        case 'A':
                            result.Append(':');
                            index += 2;
                            continue;
                        case 'C':
                            result.Append('<');
                            index += 2;
                            continue;
                        case 'E':
                            result.Append('>');
                            index += 2;
                            continue;
                        case 'F':
                            result.Append('?');
                            index += 2;
                            continue;
                        default:
                            result.Append(StringTable.Text026);
                            index++;
                            continue;
                    }
                case '5':
                    if (low == 'C')
                    {
                        result.Append('\\');
                        index += 2;
                        continue;
                    }
                    result.Append(StringTable.Text027);
                    index++;
                    continue;
                case '7':
                    if (low == 'C')
                    {
                        result.Append('|');
                        index += 2;
                        continue;
                    }
                    result.Append(StringTable.Text028);
                    index++;
                    continue;
            }
            // High characters not handled above append a table string without advancing, so the
            // high and low characters are processed on the following passes.
            result.Append(StringTable.Text029);
        }
        return result.ToString();
    }

    /// <summary>
    /// Formats characters 0 and 1 as codes and replaces each of the nine reserved characters with
    /// its table string. A space or dot is formatted only when it is the very last character.
    /// Reserved characters are checked first, so a trailing '?' uses its table string. Example: a
    /// name ending in x. keeps the x and formats the final dot.
    /// </summary>
    private string EncodeName(string name)
    {
        StringBuilder result = new StringBuilder(name.Length);
        for (int index = 0; index < name.Length; index++)
        {
            char c = name[index];
            if (c <= 1)
            {
                result.AppendFormat(StringTable.Text030, (int)c);
                continue;
            }
            switch (c)
            {
                case '<':
                    result.Append(StringTable.Text031);
                    continue;
                case '>':
                    result.Append(StringTable.Text032);
                    continue;
                case ':':
                    result.Append(StringTable.Text033);
                    continue;
                case '"':
                    result.Append(StringTable.Text034);
                    continue;
                case '/':
                    result.Append(StringTable.Text035);
                    continue;
                case '\\':
                    result.Append(StringTable.Text036);
                    continue;
                case '|':
                    result.Append(StringTable.Text037);
                    continue;
                case '?':
                    result.Append(StringTable.Text038);
                    continue;
                case '*':
                    result.Append(StringTable.Text039);
                    continue;
            }
            if (index == name.Length - 1 && (c == ' ' || c == '.'))
            {
                result.AppendFormat(StringTable.Text030, (int)c);
                continue;
            }
            result.Append(c);
        }
        return result.ToString();
    }

    /// <summary>
    /// DriveFile.OnMount calls this after registering the mount.
    /// </summary>
    public void Initialize()
    {
        this.provider.LoadCache();
    }

    /// <summary>
    /// The old quota's handler is removed before the quota is replaced, so a previous destination
    /// no longer raises progress for this drive; the new quota shares the provider's database
    /// cache.
    /// </summary>
    internal void SetBackupDestination(BackupDestination backupDestination)
    {
        if (this.quota != null)
        {
            this.quota.RemoveUsedSpaceChangedHandler(this.OnUsedSpaceChanged);
        }
        this.quota = new StorageQuota(backupDestination, this.provider.DatabaseCache);
        this.quota.AddUsedSpaceChangedHandler(this.OnUsedSpaceChanged);
    }

    private void OnUsedSpaceChanged(object sender, ProgressEventArgs e)
    {
        this.driveSystem.RaiseProgress(e.Value);
    }

    /// <summary>
    /// Null until SetBackupDestination has run; DriveFile checks for null before each use.
    /// </summary>
    internal StorageQuota GetBackupSession
    {
        get
        {
            return this.quota;
        }
    }
}
