using System;
using System.IO;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Options;

/// <summary>
/// Working mode of the host: Active serves every user of the machine, Inactive one user.
/// </summary>
internal enum StateFlag
{
    Active,
    Inactive
}

partial class SettingsLoader
{
    /// <summary>
    /// Throws when the accounts were saved by a newer version of the product.
    /// </summary>
    public void ReadVersion()
    {
        if (accounts == null || string.IsNullOrEmpty(accounts.Version))
            return;

        if (new Version(accounts.Version) > typeof(Accounts).Assembly.GetName().Version)
            throw new NotSupportedException(accounts.Version);
    }
}

/// <summary>
/// The drives' local content cache: its memory and disk limits and its folder.
/// </summary>
internal class RemoteCacheStore
{
    private static readonly RemoteCacheStore instance = new RemoteCacheStore();

    public static RemoteCacheStore Instance
    {
        get { return instance; }
    }

    public long MaxMemoryUsage { get; private set; }

    public long MaxDiskUsage { get; private set; }

    public string TemporaryFolder { get; private set; }

    public bool IsInitialized { get; private set; }

    public void CreateMemoryManager(long maxMemoryUsage, long maxDiskUsage, string temporaryFolder)
    {
        MaxMemoryUsage = maxMemoryUsage;
        MaxDiskUsage = maxDiskUsage;
        TemporaryFolder = string.IsNullOrEmpty(temporaryFolder) ? Path.GetTempPath() : temporaryFolder;
    }

    public void Init()
    {
        Directory.CreateDirectory(TemporaryFolder ?? Path.GetTempPath());
        IsInitialized = true;
    }
}

/// <summary>
/// Prepares the cache databases of a settings folder's drives.
/// </summary>
internal class CacheDatabaseManager
{
    private static readonly CacheDatabaseManager instance = new CacheDatabaseManager();

    public static CacheDatabaseManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Makes sure the folder the drives keep their cache databases in exists.
    /// </summary>
    public void InstallationCacheDatabase(string settingsFolder, MappedDrives mappedDrives)
    {
        if (mappedDrives.MappedDriveCollection.Count > 0)
            Directory.CreateDirectory(DatabaseCacheSetting.dbFolderName);
    }
}
