/*
 * Keeps a process-wide registry of cache directories keyed by cache path, each watching one file
 * cache folder and tracking the total size of its .si0 files. RegisterMappedDrives turns each
 * mapped drive's serial number into a volume folder name made of its high and low halves and hands
 * the names to AddCache. AddCache replaces any existing entry for the path and starts a
 * CacheDirectory whose watcher rescans the folder on every size change. ExceedsCacheLimit maps a
 * file path back to its volume folder and cache folder, then tests a pending size against that
 * directory's limit. The same static lock serializes singleton creation, adding and removing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Strings;
using TorbeRo.Drive.Options;

public class CacheDirectoryRegistry
{
    private static CacheDirectoryRegistry _instance = null;
    private static readonly object Padlock = new object();

    /// <summary>
    /// Keyed by cache path without a trailing separator; each value owns a file watcher that
    /// RemoveCache disposes.
    /// </summary>
    private Dictionary<string, CacheDirectory> cachesPool;

    public static CacheDirectoryRegistry Instance
    {
        get
        {
            lock (Padlock)
            {
                // Created lazily on first access; the lock makes concurrent first callers share
                // one instance.
                return _instance ?? (_instance = new CacheDirectoryRegistry());
            }
        }
    }

    private CacheDirectoryRegistry()
    {
        cachesPool = new Dictionary<string, CacheDirectory>();
    }

    public void RegisterMappedDrives(string cachePath, MappedDrives mappedDrives)
    {
        // Registration stops early when there are no drives, no cache options or no cache limit,
        // and any existing entry for the path stays in place because AddCache is never reached.
        if(null == mappedDrives)
            return;
        if(0 == mappedDrives.MappedDriveCollection.Count)
            return;
        if(null == mappedDrives.CacheOptions)
            return;
        if (false == mappedDrives.CacheOptions.CacheDirectoryLimit.HasValue)
            return;

        List<string> windowsDriveIdCollection = new List<string>();
        uint driveId;
        foreach (MappedDriveSettings mappedDriveSettings in mappedDrives.MappedDriveCollection)
        {
            // SerialNumber is read as hex, so "1234ABCD" gives 0x1234ABCD.
            if (false == uint.TryParse(mappedDriveSettings.SerialNumber, System.Globalization.NumberStyles.AllowHexSpecifier, null, out driveId))
            {
                Log.WarnFormat5(StringTable.Text264(), mappedDriveSettings.SerialNumber);
                // When the serial is not hex, the first eight characters of the upper-cased ID are
                // tried as hex instead.
                if (false == uint.TryParse(mappedDriveSettings.ID.ToUpper().Substring(0, 8), System.Globalization.NumberStyles.AllowHexSpecifier, null, out driveId))
                {
                    // Last fallback: the low 32 bits of the current tick count shifted right by
                    // ten, so the id differs between runs.
                    driveId = (uint)((System.DateTime.UtcNow.Ticks >> 10) & 0xFFFFFFFFL);
                }
                // The derived id is written back to the drive settings, formatted by the string
                // table.
                mappedDriveSettings.SerialNumber = driveId.ToString(StringTable.Text265());
            }

            // The folder name is the high and low 16-bit halves in decimal, so 0x1234ABCD gives
            // "4660-43981". ExceedsCacheLimit matches these names against a file's parent folder
            // name.
            windowsDriveIdCollection.Add(string.Format("{0}-{1}", (driveId & 0xFFFF0000) >> 16, driveId & 0x0000FFFF));
        }

        if (windowsDriveIdCollection.Count == 0)
            return;

        this.AddCache(cachePath, mappedDrives.CacheOptions.FileCacheDirectory, mappedDrives.CacheOptions.CacheDirectoryLimit, windowsDriveIdCollection);
    }

    /// <summary>
    /// Re-registration replaces the old entry because its watcher is disposed first. A null limit
    /// leaves the path unregistered. Paths are trimmed of a trailing separator, so "C:\cache\" and
    /// "C:\cache" share one key.
    /// </summary>
    public void AddCache(string cachePath, string fileCacheDirectory, long? cacheLimit, List<string> volumeNameCollection)
    {
        this.RemoveCache(cachePath.TrimEnd(Path.DirectorySeparatorChar));

        if (false == cacheLimit.HasValue)
            return;

        lock (Padlock)
        {
            CacheDirectory cacheWatcher = new CacheDirectory(cachePath.TrimEnd(Path.DirectorySeparatorChar));
            // This call comes before the limit is set. It creates the folder if needed, throws if
            // the folder still does not exist, and starts the watcher with an initial size scan. A
            // throw here leaves nothing added to the pool.
            cacheWatcher.SetFileCacheDirectory(fileCacheDirectory.TrimEnd(Path.DirectorySeparatorChar));
            cacheWatcher.SetCacheDirectoryLimit(cacheLimit);
            cacheWatcher.SetFolderNames(volumeNameCollection);
            cachesPool.Add(cachePath.TrimEnd(Path.DirectorySeparatorChar),cacheWatcher);
        }
    }

    /// <summary>
    /// Disposes the watcher and drops the entry; an unknown path does nothing.
    /// </summary>
    public void RemoveCache(string cachePath)
    {
        CacheDirectory cacheWatcher;
        lock (Padlock)
        {
            cachesPool.TryGetValue(cachePath.TrimEnd(Path.DirectorySeparatorChar), out cacheWatcher);
            if (null != cacheWatcher)
            {
                cacheWatcher.Dispose();
                cacheWatcher = null;
                cachesPool.Remove(cachePath.TrimEnd(Path.DirectorySeparatorChar));
            }
        }
    }

    public bool ExceedsCacheLimit(string path, long sizeToClear)
    {
        // Zero bytes never exceed the limit, so no lookup is done.
        if (0 == sizeToClear) return false;

        // The path is expected as cache folder, then volume folder, then file. For example,
        // C:\cache\4660-43981\a.si0 gives the volume "4660-43981" and the cache folder "C:\cache".
        DirectoryInfo directory = new DirectoryInfo(path);
        string volumeName = directory.Parent.Name;
        string fileCacheDirectory = directory.Parent.Parent.FullName.TrimEnd(Path.DirectorySeparatorChar);

        foreach (KeyValuePair<string, CacheDirectory> cachePair in cachesPool)
        {
                // Only the first entry with a matching cache folder (case-insensitive) and a
                // matching volume name is checked; a path that matches no entry returns false.
                if(cachePair.Value.FileCacheDirectory.Equals(fileCacheDirectory, StringComparison.InvariantCultureIgnoreCase)
                    && cachePair.Value.GetFolderNames().Contains(volumeName))
                {
                    // Entries are added only when a limit is present, so Value is set here.
                    // Example: limit 1000, used 900 and sizeToClear 150 give 1050, which is more
                    // than 1000, so the method returns true.
                    if(cachePair.Value.CacheDirectoryLimit.Value < cachePair.Value.GetUsedSize() + sizeToClear)
                        return true;

                    break;
                }
        }

        return false;
    }
}

/// <summary>
/// Holds one cache's folder, limit and volume folder names, and keeps the used size current through
/// a FileSystemWatcher on the folder.
/// </summary>
class CacheDirectory : ICacheSettings, IDisposable
{
    protected FileSystemWatcher DirectoryWatcher = null;
    private static readonly object Padlock = new object();

    private string windowsDriveId;
    private List<string> windowsDriveIdCollection;
    private long usedSpace;
    /// <summary>
    /// Stays at the options default until SetFileCacheDirectory replaces it.
    /// </summary>
    private string fileCacheDirectory = TorbeRo.Drive.Options.CacheOptions.DefaultFileCacheDirectory;

    public CacheDirectory(string cachePath)
    {
        SetDirectoryPath(cachePath);
        SetFolderNames(new List<string>());
    }

    /// <summary>
    /// Returns the cache path given to the constructor, which the limit log message uses.
    /// </summary>
    public string GetDirectoryPath()
    {
        return this.windowsDriveId;
    }

    void SetDirectoryPath(string driveId)
    {
        this.windowsDriveId = driveId;
    }

    public List<string> GetFolderNames()
    {
        return this.windowsDriveIdCollection;
    }

    public void SetFolderNames(List<string> driveIdCollection)
    {
        this.windowsDriveIdCollection = driveIdCollection;
    }

    public long GetUsedSize()
    {
        return this.usedSpace;
    }

    void SetUsedSpace(long usedSpace)
    {
        this.usedSpace = usedSpace;
    }

    public string FileCacheDirectory
    {
        get { return this.fileCacheDirectory; }
    }

    public void SetFileCacheDirectory(string path)
    {

        // Environment variables such as %TEMP% are expanded before the folder is checked or
        // created.
        this.fileCacheDirectory = Environment.ExpandEnvironmentVariables(path);

        if (false == Directory.Exists(this.FileCacheDirectory))
        {
            Log.InfoFormat5("Creating file cache directory, because it does not exist at {0}", this.FileCacheDirectory);
            Directory.CreateDirectory(this.FileCacheDirectory);
        }

        // A second check turns a folder that still does not exist into a
        // DirectoryNotFoundException.
        if (false == Directory.Exists(this.FileCacheDirectory))
        {
            throw new DirectoryNotFoundException("Unable to create FileCacheDirectory");
        }

        InitFileSystemWatcher();
    }

    public long? CacheDirectoryLimit { get; private set; }

    TimeSpan ICacheSettings.FolderCacheExpirationTime
    {
        get { return FolderCacheEntry.Expiry; }
    }

    public void SetCacheDirectoryLimit(long? limit)
    {
        this.CacheDirectoryLimit = limit;
    }

    public void Dispose()
    {
        if (null != DirectoryWatcher)
        {
            // A new delegate for the same method and instance compares equal, so this detaches the
            // handler added in InitFileSystemWatcher.
            DirectoryWatcher.Changed -= new FileSystemEventHandler(watcher_Changed);
            DirectoryWatcher.Dispose();
        }
        DirectoryWatcher = null;
    }

    private void InitFileSystemWatcher()
    {
        // Calling SetFileCacheDirectory again replaces the old watcher, so only one folder is
        // watched at a time.
        if (null != DirectoryWatcher)
            DirectoryWatcher.Dispose();
        DirectoryWatcher = null;
        DirectoryWatcher = new FileSystemWatcher(FileCacheDirectory);
        // Only size changes raise Changed. Subfolders are included because the files sit under
        // volume folders.
        DirectoryWatcher.NotifyFilter = NotifyFilters.Size;
        DirectoryWatcher.IncludeSubdirectories = true;
        DirectoryWatcher.EnableRaisingEvents = true;
        DirectoryWatcher.Changed += new FileSystemEventHandler(watcher_Changed);
        // The initial size is scanned after events are enabled, so changes made during the scan
        // also trigger a rescan.
        SetUsedSpace(GetCacheSize(FileCacheDirectory));
    }

    private void watcher_Changed(object sender, FileSystemEventArgs e)
    {
        try
        {
            // Each event rescans the whole folder rather than applying a delta.
            SetUsedSpace(GetCacheSize(FileCacheDirectory));
            if (this.CacheDirectoryLimit.HasValue)
            {
                if (GetUsedSize() > CacheDirectoryLimit.Value)
                {
                    Log.Warn3(string.Format("Executing delete task. Disk limit: {0} Used : {1} Directory: {2}", CacheDirectoryLimit.Value, GetUsedSize(), GetDirectoryPath()));
                }
            }
        }
        catch (Exception ex)
        {
            // Errors from the scan, such as a file deleted during enumeration, are logged here and
            // do not escape the watcher callback.
            Log.Error2(string.Format("Error in watching for {0}", FileCacheDirectory), ex);
        }
    }

    private long GetCacheSize(string cachePath)
    {
        long cacheSize = 0;

        // Counts only .si0 files in all subfolders; other files in the folder do not count toward
        // the limit.
        string[] files = Directory.GetFiles(cachePath, "*.si0", SearchOption.AllDirectories);
        foreach (string path in files)
        {
            FileInfo fi = new FileInfo(path);
            cacheSize += fi.Length;
        }

        return cacheSize;
    }
}
