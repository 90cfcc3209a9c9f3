// Stands in for the maker's storage client: a cloud account whose objects live in a local folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Base;
using TorbeRo.Client;
using TorbeRo.Client.Options;

/// <summary>Counts each storage request by kind (as the host's traffic report reads them) and whether it succeeded.</summary>
internal static class StorageRequest
{
    public static T Run<T>(string kind, Func<T> call)
    {
        try
        {
            T result = call();
            TrafficStatistics.Instance.AddRequest(kind, true);
            return result;
        }
        catch
        {
            TrafficStatistics.Instance.AddRequest(kind, false);
            throw;
        }
    }

    public static void Run(string kind, Action call)
    {
        Run<object>(kind, () =>
        {
            call();
            return null;
        });
    }
}

/// <summary>What a storage provider supports.</summary>
public class CloudFeatures
{
    public CloudFeatures(char delimiter, bool emptyFolders)
    {
        this.DefaultPathDelimiter = delimiter;
        this.IsEmptyFolderCreationSupported = emptyFolders;
    }

    public char DefaultPathDelimiter { get; private set; }

    public bool IsEmptyFolderCreationSupported { get; private set; }
}

/// <summary>
/// A connection to a storage account. Remote paths use '/' and map onto files under the local root folder.
/// </summary>
public class CloudConnection
{
    private readonly string root;
    private readonly StorageProvider provider;
    private readonly HashSet<string> movedFrom = new HashSet<string>(StringComparer.Ordinal);

    public CloudConnection(string rootFolder)
    {
        if (string.IsNullOrEmpty(rootFolder))
        {
            throw new ArgumentNullException("rootFolder");
        }
        this.root = Path.GetFullPath(rootFolder);
        Directory.CreateDirectory(this.root);
        this.provider = new StorageProvider();
    }

    /// <summary>A connection to an account through its provider family (null: a plain local folder).</summary>
    public CloudConnection(Settings settings, StorageProvider provider)
        : this(GetRootFolder(settings))
    {
        this.Settings = settings;
        if (provider != null)
        {
            this.provider = provider;
        }
    }

    public Settings Settings { get; private set; }

    public StorageProvider Provider
    {
        get { return this.provider; }
    }

    public CloudFeatures CloudFeatures
    {
        get { return this.provider; }
    }

    public CloudFeatures A()
    {
        return this.provider;
    }

    /// <summary>The local folder an account keeps its objects in: its gateway service URL or bucket path,
    /// else its own local endpoint or path.</summary>
    public static string GetRootFolder(Settings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException("settings");
        }
        SGSettings sg = settings.SGSettings;
        string folder = sg == null ? null : sg.ServiceUrl;
        if (string.IsNullOrEmpty(folder) && sg != null)
        {
            folder = sg.BucketName;
        }
        if (string.IsNullOrEmpty(folder))
        {
            // Only a local folder (a rooted path or file: URI) stands in for a service address.
            string service = GetServiceUrl(settings);
            Uri serviceUri;
            if (!string.IsNullOrEmpty(service) && (Path.IsPathRooted(service) || (Uri.TryCreate(service, UriKind.Absolute, out serviceUri) && serviceUri.IsFile)))
            {
                folder = service;
            }
        }
        if (string.IsNullOrEmpty(folder))
        {
            throw new ArgumentException("The account names no storage folder.");
        }
        Uri uri;
        if (Uri.TryCreate(folder, UriKind.Absolute, out uri) && uri.IsFile)
        {
            folder = uri.LocalPath;
        }
        return folder;
    }

    /// <summary>The service address the account's own settings give (endpoint, server or path).</summary>
    private static string GetServiceUrl(Settings settings)
    {
        if (settings is S3SettingsBase)
        {
            return ((S3SettingsBase)settings).ServicePoint;
        }
        if (settings is OpenStackSettings)
        {
            return ((OpenStackSettings)settings).AuthEndpoint;
        }
        if (settings is AzureSettings)
        {
            return ((AzureSettings)settings).ServicePoint;
        }
        if (settings is FtpSettings)
        {
            return ((FtpSettings)settings).FtpServer;
        }
        if (settings is SFTPSettings)
        {
            return ((SFTPSettings)settings).SFTPServer;
        }
        if (settings is PhysicalFileSettings)
        {
            return ((PhysicalFileSettings)settings).Path;
        }
        return null;
    }

    internal string ToLocal(string path)
    {
        string relative = (path ?? string.Empty).Trim('/').Replace('/', Path.DirectorySeparatorChar);
        string full = Path.GetFullPath(Path.Combine(this.root, relative));
        if (!full.StartsWith(this.root, StringComparison.Ordinal))
        {
            throw new UnauthorizedAccessException(path);
        }
        return full;
    }

    /// <summary>Records (or takes back) that an item left a folder; true when the record was added or taken.</summary>
    internal bool MovedFrom(string folder, bool record)
    {
        lock (this.movedFrom)
        {
            return record ? this.movedFrom.Add(folder) : this.movedFrom.Remove(folder);
        }
    }

    internal static string Normalize(string path)
    {
        return "/" + (path ?? string.Empty).Trim('/');
    }

    public CloudFolder GetFolder(string path, bool isFolderPath)
    {
        return new CloudFolder(this, path);
    }

    public CloudFolder fo(string path, bool isFolderPath)
    {
        return this.GetFolder(path, isFolderPath);
    }

    /// <summary>An existing folder; throws DirectoryNotFoundException otherwise.</summary>
    public CloudFolder Di(string path)
    {
        return StorageRequest.Run("HEAD", () =>
        {
            CloudFolder folder = new CloudFolder(this, path);
            if (!folder.IsExisting)
            {
                throw new DirectoryNotFoundException(path);
            }
            return folder;
        });
    }

    /// <summary>A folder object, whether or not it exists.</summary>
    public CloudFolder A(string path)
    {
        return new CloudFolder(this, path);
    }

    /// <summary>An existing file; throws FileNotFoundException, or ArgumentException when the path is a folder.</summary>
    public FileSource GetFile(string path)
    {
        return StorageRequest.Run("HEAD", () =>
        {
            FileSource file = new RangeFileSource(this, path);
            if (Directory.Exists(file.LocalPath))
            {
                throw new ArgumentException(FileSource.NotAFileMessage);
            }
            if (!file.cR())
            {
                throw new FileNotFoundException(path);
            }
            return file;
        });
    }

    public FileSource Dj(string path)
    {
        return this.GetFile(path);
    }

    /// <summary>A file object, whether or not it exists.</summary>
    public FileSource a(string path)
    {
        return new RangeFileSource(this, path);
    }

    public FileSource GetFileSource(string path)
    {
        return this.a(path);
    }

    /// <summary>A file object to upload into.</summary>
    public FileSource DI(string path, bool overwrite)
    {
        return new RangeFileSource(this, path);
    }
}

/// <summary>A file or folder of a storage account.</summary>
public abstract class CloudFolderBase
{
    protected readonly CloudConnection Connection;
    private string path;

    protected CloudFolderBase(CloudConnection connection, string path)
    {
        this.Connection = connection;
        this.path = CloudConnection.Normalize(path);
    }

    internal string LocalPath
    {
        get { return this.Connection.ToLocal(this.path); }
    }

    public string Name
    {
        get
        {
            int index = this.path.LastIndexOf('/');
            return this.path.Substring(index + 1);
        }
    }

    public DateTime? LastModified
    {
        get
        {
            if (!this.cR())
            {
                return null;
            }
            return this is CloudFolder ? Directory.GetLastWriteTimeUtc(this.LocalPath) : File.GetLastWriteTimeUtc(this.LocalPath);
        }
    }

    /// <summary>The parent folder.</summary>
    public CloudFolder aUv
    {
        get
        {
            int index = this.path.LastIndexOf('/');
            return new CloudFolder(this.Connection, index <= 0 ? "/" : this.path.Substring(0, index));
        }
    }

    /// <summary>The full remote path.</summary>
    public string DC()
    {
        return this.path;
    }

    /// <summary>Whether the item exists.</summary>
    public abstract bool cR();

    public abstract void Create(FolderCreateOptions options);

    /// <summary>Deletes the item.</summary>
    public abstract void cT(CancelNotifierAdapter cancel);

    public void Delete(CancelNotifierAdapter cancel)
    {
        this.cT(cancel);
    }

    protected abstract void MoveLocal(string source, string target);

    /// <summary>Renames the item within its folder.</summary>
    public void cs(string newName, CancelNotifierAdapter cancel)
    {
        this.dq(this.aUv, newName, cancel);
    }

    /// <summary>Moves the item into a folder, under a new name or (null) its own.</summary>
    public void dq(CloudFolder target, string newName, CancelNotifierAdapter cancel)
    {
        Check(cancel);
        StorageRequest.Run("COPY", () =>
        {
            string newPath = target.DC().TrimEnd('/') + "/" + (newName ?? this.Name);
            string local = this.Connection.ToLocal(newPath);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            this.MoveLocal(this.LocalPath, local);
            this.Connection.MovedFrom(this.aUv.DC(), true);
            this.path = CloudConnection.Normalize(newPath);
        });
    }

    internal static void Check(CancelNotifierAdapter cancel)
    {
        if (cancel != null)
        {
            cancel.ThrowIfCancelled();
        }
    }

    public override string ToString()
    {
        return this.path;
    }
}

public delegate void ItemsLoadedEventHandler(object sender, ItemsLoadedEventArgs e);

public delegate void Nz(object sender, Nw e);

/// <summary>A batch of listed items: all loaded so far.</summary>
public class Nw : EventArgs
{
    private readonly CloudFolderBase[] items;
    private readonly bool first;

    public Nw(CloudFolderBase[] items, bool first)
    {
        this.items = items;
        this.first = first;
    }

    public int A()
    {
        return this.items.Length;
    }

    public CloudFolderBase[] a()
    {
        return this.items;
    }

    /// <summary>True when the batch starts the listing over.</summary>
    public bool E()
    {
        return this.first;
    }
}

public class ItemsLoadedEventArgs : Nw
{
    public ItemsLoadedEventArgs(CloudFolderBase[] items, bool first)
        : base(items, first)
    {
    }

    public int Count()
    {
        return this.A();
    }

    public CloudFolderBase[] Items()
    {
        return this.a();
    }
}

/// <summary>A folder that enumerates its items itself.</summary>
public interface mF
{
    IEnumerable<CloudFolderBase> GO(CancelNotifierAdapter cancel);
}

public class CloudFolder : CloudFolderBase
{
    private ItemsLoadedEventHandler itemsLoaded;
    private Nz nz;

    public CloudFolder(CloudConnection connection, string path)
        : base(connection, path)
    {
    }

    public bool IsExisting
    {
        get { return this.cR(); }
    }

    public override bool cR()
    {
        return Directory.Exists(this.LocalPath);
    }

    public override void Create(FolderCreateOptions options)
    {
        Check(options);
        StorageRequest.Run("PUT", () => Directory.CreateDirectory(this.LocalPath));
    }

    /// <summary>Creates the folder.</summary>
    public void Da(CancelNotifierAdapter cancel)
    {
        Check(cancel);
        StorageRequest.Run("PUT", () => Directory.CreateDirectory(this.LocalPath));
    }

    public override void cT(CancelNotifierAdapter cancel)
    {
        Check(cancel);
        StorageRequest.Run("DELETE", () =>
        {
            if (!this.cR())
            {
                throw new DirectoryNotFoundException(this.DC());
            }
            Directory.Delete(this.LocalPath, true);
        });
    }

    protected override void MoveLocal(string source, string target)
    {
        Directory.Move(source, target);
    }

    /// <summary>Drops listed items held for the folder; the local folder holds none.</summary>
    public void Invalidate()
    {
    }

    public void DE()
    {
        this.Invalidate();
    }

    /// <summary>
    /// A folder whose items were all moved away is gone, as an object store keeps no empty prefix: it is removed
    /// and true returned. A folder nothing left (an empty one) stays, to be renamed itself.
    /// </summary>
    public bool fn()
    {
        if (this.Connection.MovedFrom(this.DC(), false) && this.cR() && Directory.GetFiles(this.LocalPath, "*", SearchOption.AllDirectories).Length == 0)
        {
            Directory.Delete(this.LocalPath, true);
        }
        return !this.cR();
    }

    /// <summary>The direct children of the folder.</summary>
    public IEnumerable<CloudFolderBase> dS(CancelNotifierAdapter cancel)
    {
        // Only items moved away after this listing count for fn().
        this.Connection.MovedFrom(this.DC(), false);
        string[][] listed = StorageRequest.Run("LIST", () =>
        {
            if (!this.cR())
            {
                throw new DirectoryNotFoundException(this.DC());
            }
            return new[]
            {
                Directory.GetDirectories(this.LocalPath).OrderBy(d => d, StringComparer.Ordinal).ToArray(),
                Directory.GetFiles(this.LocalPath).OrderBy(f => f, StringComparer.Ordinal).ToArray()
            };
        });
        return this.Children(listed[0], listed[1], cancel);
    }

    private IEnumerable<CloudFolderBase> Children(string[] folders, string[] files, CancelNotifierAdapter cancel)
    {
        string prefix = this.DC().TrimEnd('/') + "/";
        foreach (string dir in folders)
        {
            Check(cancel);
            yield return new CloudFolder(this.Connection, prefix + Path.GetFileName(dir));
        }
        foreach (string file in files)
        {
            Check(cancel);
            yield return new RangeFileSource(this.Connection, prefix + Path.GetFileName(file));
        }
    }

    /// <summary>Lists the folder and reports the items to the ItemsLoaded handlers.</summary>
    public CloudFolderBase[] LoadItems(CancelNotifierAdapter cancel)
    {
        CloudFolderBase[] items = this.dS(cancel).ToArray();
        if (this.itemsLoaded != null)
        {
            this.itemsLoaded(this, new ItemsLoadedEventArgs(items, true));
        }
        if (this.nz != null)
        {
            this.nz(this, new ItemsLoadedEventArgs(items, true));
        }
        return items;
    }

    public CloudFolderBase[] Dd(CancelNotifierAdapter cancel)
    {
        return this.LoadItems(cancel);
    }

    public void AddItemsLoadedHandler(ItemsLoadedEventHandler handler)
    {
        this.itemsLoaded += handler;
    }

    public void RemoveItemsLoadedHandler(ItemsLoadedEventHandler handler)
    {
        this.itemsLoaded -= handler;
    }

    public void B(Nz handler)
    {
        this.nz += handler;
    }

    public void b(Nz handler)
    {
        this.nz -= handler;
    }
}

public class FileSource : CloudFolderBase
{
    internal const string NotAFileMessage = "The item is a folder, not a file.";

    public FileSource(CloudConnection connection, string path)
        : base(connection, path)
    {
    }

    public override bool cR()
    {
        return File.Exists(this.LocalPath);
    }

    public long Length
    {
        get { return new FileInfo(this.LocalPath).Length; }
    }

    public long fq()
    {
        return this.Length;
    }

    /// <summary>Modified date the uploader recorded; the local copy keeps it as its write time.</summary>
    public DateTime OriginalModifiedDate
    {
        get { return File.GetLastWriteTimeUtc(this.LocalPath); }
    }

    /// <summary>Size before compression and encryption; the local copy stores the data as is.</summary>
    public long OriginalSize
    {
        get { return this.Length; }
    }

    public override void Create(FolderCreateOptions options)
    {
        Check(options);
        StorageRequest.Run("PUT", () =>
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.LocalPath));
            using (File.Open(this.LocalPath, FileMode.OpenOrCreate, FileAccess.Write))
            {
            }
        });
    }

    public override void cT(CancelNotifierAdapter cancel)
    {
        Check(cancel);
        StorageRequest.Run("DELETE", () =>
        {
            if (!this.cR())
            {
                throw new FileNotFoundException(this.DC());
            }
            File.Delete(this.LocalPath);
        });
    }

    protected override void MoveLocal(string source, string target)
    {
        if (File.Exists(target))
        {
            File.Delete(target);
        }
        File.Move(source, target);
    }

    /// <summary>Opens the content for reading.</summary>
    public Stream C()
    {
        return StorageRequest.Run<Stream>("GET", () =>
        {
            var stream = new FileStream(this.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            TrafficCounter.Inbound.Add(stream.Length);
            return stream;
        });
    }

    /// <summary>Uploads the stream as the file's content.</summary>
    public void Ep(Stream content, DateTime modified, CancelNotifierAdapter cancel)
    {
        Check(cancel);
        StorageRequest.Run("PUT", () =>
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.LocalPath));
            // The content is written outside the bucket, so a listing never shows an upload in progress
            // or one that failed.
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upload");
            try
            {
                using (FileStream target = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[65536];
                    int read;
                    while ((read = content.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        Check(cancel);
                        target.Write(buffer, 0, read);
                        TrafficCounter.Outbound.Add(read);
                    }
                }
                this.MoveLocal(temp, this.LocalPath);
            }
            finally
            {
                File.Delete(temp);
            }
            if (modified != default(DateTime))
            {
                File.SetLastWriteTimeUtc(this.LocalPath, modified.Kind == DateTimeKind.Local ? modified.ToUniversalTime() : modified);
            }
        });
    }

    /// <summary>Subscribes to multipart upload-id changes; a local upload is never multipart.</summary>
    public void A<T>(EventHandler<T> handler) where T : EventArgs
    {
    }
}

/// <summary>A file whose content can be read by byte range.</summary>
public class Ks : FileSource
{
    public Ks(CloudConnection connection, string path)
        : base(connection, path)
    {
    }

    /// <summary>Opens a byte range of the content.</summary>
    public Stream cp(long offset, long length, CancelNotifierAdapter cancel, bool unused)
    {
        Check(cancel);
        return StorageRequest.Run<Stream>("GET", () =>
        {
            FileStream stream = new FileStream(this.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            stream.Seek(offset, SeekOrigin.Begin);
            TrafficCounter.Inbound.Add(Math.Max(0, Math.Min(length, stream.Length - offset)));
            return stream;
        });
    }
}

public class RangeFileSource : Ks
{
    public RangeFileSource(CloudConnection connection, string path)
        : base(connection, path)
    {
    }

    public Stream OpenReadStream(long offset, long length, CancelNotifierAdapter cancel, bool unused)
    {
        return this.cp(offset, length, cancel, unused);
    }
}
