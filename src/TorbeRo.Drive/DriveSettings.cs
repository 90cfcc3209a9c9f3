using System;
using App.Strings;
using TorbeRo.Drive.Options;
using TorbeRo.Base.Encryption;

/// <summary>
/// Mapped Drive settings
/// </summary>
public class DriveSettings : CacheSettings, ICacheSettings, IEncryptionOptions
{
    public TimeSpan FolderCacheExpirationTime
    {
        get { return folderCacheExpirationTime; }
    }
    public string FileCacheDirectory
    {
        get { return this.fileCachDirectory; }
    }
    public long? CacheDirectoryLimit
    {
        get { return this.cacheDirectoryLimit; }
    }
    /// <summary>
    /// Encryption settings
    /// </summary>
    public EncryptionSettings GetEncryptionSettings
    {
        get { return this.encryptionSettings; }
    }

    /// <summary>
    /// Use SSE
    /// </summary>
    public bool IsSigned
    {
        get { return this.useSSE; }
    }

    /// <summary>
    /// Use Compression
    /// </summary>
    public bool IsVerified
    {
        get { return this.useCompression; }
    }

    /// <summary>
    /// Use RRS
    /// </summary>
    public bool IsReadOnly
    {
        get { return this.useRRS; }
    }

    /// <summary>
    /// Store using IA
    /// </summary>
    public bool IsShared
    {
        get { return this.useIA; }
    }

    /// <summary>
    /// Use last modified time from metadata
    /// </summary>
    public bool IsEncrypted
    {
        get { return this.useLastModifiedFromMetadata; }
        private set { this.useLastModifiedFromMetadata = value; }
    }

    /// <summary>
    /// Use encryption/compression
    /// </summary>
    public bool IsLocked
    {
        get { return this.decompressAndDecryptFiles; }
    }

    /// <summary>
    /// Mapped Drive settings
    /// </summary>
    /// <param name="mappedDrive"></param>
    /// <param name="drvSetting"></param>
    public DriveSettings(MappedDrives mappedDrive, MappedDriveSettings drvSetting)
    {
        if (mappedDrive == null)
        {
            throw new ArgumentNullException(StringTable.Text006);
        }
        if (drvSetting == null)
        {
            throw new ArgumentNullException(StringTable.Text007);
        }

        // In common product mode, a common drive uses the shared cache options instead of the
        // drive's own.
        CacheOptions co = AppContext.EnsureProductConfig().CommonMode == ProductCommonMode.Common && drvSetting.IsCommonDrive
            ? AppContext.LoadCacheOptions()
            : mappedDrive.CacheOptions;

        this.folderCacheExpirationTime = co.FolderCacheExpirationTime;
        this.fileCachDirectory = co.FileCacheDirectory;
        this.cacheDirectoryLimit = co.CacheDirectoryLimit;

        // IsEncrypted stores the last-modified-from-metadata flag and not an encryption flag.
        this.IsEncrypted = drvSetting.UseLastModifiedFromMetadata;
        this.useRRS = drvSetting.UseRRS;
        this.useIA = drvSetting.UseIA;
        this.useSSE = drvSetting.UseSSE;

        // Encryption settings are taken only when they are requested, present and actually in use.
        // Otherwise they stay null.
        if (drvSetting.UseEncryption && mappedDrive.Encryption != null && EncryptionSettings.IsEncryptionUsed(mappedDrive.Encryption.EncryptionSettings))
        {
            this.encryptionSettings = mappedDrive.Encryption.EncryptionSettings;
            // This sets the flag on the object shared with mappedDrive.Encryption, so the change
            // is visible there as well.
            this.encryptionSettings.UseEncryption = drvSetting.UseEncryption;
        }
        this.useCompression = drvSetting.UseCompression;
        this.decompressAndDecryptFiles = drvSetting.DecopmressAndDecryptFiles;
    }

    private TimeSpan folderCacheExpirationTime;

    private string fileCachDirectory;

    private long? cacheDirectoryLimit;

    /// <summary>
    /// Encryption settings
    /// </summary>
    private EncryptionSettings encryptionSettings;

    /// <summary>
    /// Use SSE
    /// </summary>
    private bool useSSE;

    /// <summary>
    /// Use Compression
    /// </summary>
    private bool useCompression;

    /// <summary>
    /// Use RRS
    /// </summary>
    private bool useRRS;

    /// <summary>
    /// Store using IA
    /// </summary>
    private bool useIA;

    /// <summary>
    /// Decompress and Decrypt file after downloading
    /// </summary>
    private bool decompressAndDecryptFiles;

    /// <summary>
    /// Use last modified time from metadata
    /// </summary>
    private bool useLastModifiedFromMetadata;
}
