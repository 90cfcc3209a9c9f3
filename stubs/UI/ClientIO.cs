// Stands in for the maker's storage browsing API (TorbeRo.Client.IO): an account's buckets and
// folders are the directories under the local folder its settings name (see CloudConnection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Client.IO;
using TorbeRo.Client.Options;

namespace TorbeRo.Client.IO
{
    public enum ObjectType
    {
        Root,
        Bucket,
        Disk,
        Folder,
        VirtualFolder,
        RemoteFile
    }
}

/// <summary>A node of an account's tree; paths are '/'-separated, starting at the bucket.</summary>
public abstract class CloudFolderNode
{
    public ObjectType Type { get; protected set; }

    public string DisplayName { get; protected set; }

    public string Path { get; protected set; }

    public string DisplayFullPath
    {
        get { return "/" + Path; }
    }

    public string GetPath()
    {
        return Path;
    }
}

/// <summary>A bucket or folder of an account (or the account's root when Path is empty).</summary>
public class BucketInfo : CloudFolderNode
{
    private readonly string m_localPath;

    public BucketInfo(StorageClient client, string path)
    {
        Client = client;
        Path = (path ?? string.Empty).Trim('/');
        m_localPath = client.ToLocal(Path);
        int depth = Path.Length == 0 ? 0 : Path.Split('/').Length;
        Type = depth == 0 ? ObjectType.Root : depth == 1 ? ObjectType.Bucket : ObjectType.Folder;
        DisplayName = depth == 0 ? client.Settings.Name ?? "/" : Path.Substring(Path.LastIndexOf('/') + 1);
    }

    public StorageClient Client { get; private set; }

    public bool IsPopulated
    {
        get { return Directory.Exists(m_localPath) && Directory.EnumerateFileSystemEntries(m_localPath).Any(); }
    }

    public BucketInfo[] ListFolders()
    {
        if (!Directory.Exists(m_localPath))
        {
            return new BucketInfo[0];
        }
        return Directory.GetDirectories(m_localPath).OrderBy(d => d, StringComparer.OrdinalIgnoreCase)
            .Select(d => new BucketInfo(Client, Path.Length == 0 ? System.IO.Path.GetFileName(d) : Path + "/" + System.IO.Path.GetFileName(d)))
            .ToArray();
    }
}

/// <summary>A place picked in a browser, by path.</summary>
public class BrowserNode
{
    private readonly string m_path;

    public BrowserNode(string path)
    {
        m_path = path;
    }

    public string GetPath()
    {
        return m_path ?? string.Empty;
    }
}

/// <summary>Lists an account's buckets.</summary>
public class StorageClient
{
    private readonly string m_root;

    public StorageClient(Settings settings)
    {
        Settings = settings;
        m_root = System.IO.Path.GetFullPath(CloudConnection.GetRootFolder(settings));
    }

    public Settings Settings { get; private set; }

    public bool ListBucketsAccessDenied { get; private set; }

    internal string ToLocal(string path)
    {
        return System.IO.Path.Combine(m_root, path.Replace('/', System.IO.Path.DirectorySeparatorChar));
    }

    public BucketInfo[] ListBuckets()
    {
        if (!Directory.Exists(m_root))
        {
            throw new DirectoryNotFoundException(m_root);
        }
        return new BucketInfo(this, string.Empty).ListFolders();
    }

    /// <summary>The buckets whose name is the given one (none or one).</summary>
    public BucketInfo[] ListBuckets(string name)
    {
        return ListBuckets().Where(b => string.Equals(b.DisplayName, name, StringComparison.OrdinalIgnoreCase)).ToArray();
    }
}

/// <summary>One storage account, opened from its settings.</summary>
public class CloudAccount : TorbeRo.Base.StreamImpl.Authenticator
{
    private readonly Settings m_settings;
    private StorageClient m_client;

    public CloudAccount(Settings settings)
    {
        m_settings = settings;
    }

    public Settings GetSettings()
    {
        return m_settings;
    }

    public Settings GetStorage()
    {
        return m_settings;
    }

    public Settings GetDriver()
    {
        return m_settings;
    }

    public StorageClient GetClient()
    {
        return m_client ?? (m_client = new StorageClient(m_settings));
    }

    public BucketInfo GetRootFolder()
    {
        return new BucketInfo(GetClient(), string.Empty);
    }

    /// <summary>
    /// An interactive (OAuth) sign-in needs the provider's servers, which can't be reached from here.
    /// </summary>
    public void Authenticate(ICancelable cancel)
    {
        throw new NotSupportedException("Interactive sign-in needs the provider's servers, which are not available.");
    }
}

public static class CloudInstanceFactory
{
    public static CloudAccount Create(Settings settings)
    {
        return new CloudAccount(settings);
    }

    public static CloudAccount ToRuleBuilerAccount(Settings settings)
    {
        return Create(settings);
    }

    public static CloudAccount GetCloudProviderFromUISettings(Settings settings)
    {
        return Create(settings);
    }
}
