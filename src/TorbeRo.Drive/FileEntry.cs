/*
 * Builds a cache entry for a cloud file or folder, taking its name, attributes, times and sizes
 * from the cloud item. Depending on the load type, the item's original size and modification date
 * replace them at creation, on the first GetMetadata call, or never.
 */
using System;
using App.Strings;
using TorbeRo.Drive;
using FileAttributes = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

internal class FileEntry : CacheValue
{
    private FileMetadata metadata;
    private string name;
    private MetadataLoadType loadType;
    private bool metadataLoaded;
    private CloudFolderBase source;

    public static FileEntry Create(CloudFolderBase item, IPathMapper mapper, MetadataLoadType loadType)
    {
        FileEntry entry = Create(item, mapper);
        entry.loadType = loadType;
        entry.source = item;
        // Only files load extra metadata; with OnDemand, the item is kept and loading waits for
        // GetMetadata.
        if (!entry.metadata.Folder && loadType != MetadataLoadType.None && !loadType.HasFlag(MetadataLoadType.OnDemand))
        {
            entry.LoadMetadata(item);
        }
        return entry;
    }

    private static FileEntry Create(CloudFolderBase item, IPathMapper mapper)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Text013);
        }
        FileEntry entry = new FileEntry();
        entry.metadata = new FileMetadata();
        // An item counts as a folder only when it is a CloudFolder; anything else is cast to
        // FileSource for its length.
        entry.metadata.Folder = item is CloudFolder;
        entry.metadata.Attributes |= entry.metadata.Folder ? FileAttributes.Directory : default(FileAttributes);
        entry.metadata.Attributes |= FileAttributes.Archive;
        // A missing LastModified gives DateTime's default value for all three times.
        entry.metadata.LastWriteTime = item.LastModified.GetValueOrDefault();
        entry.metadata.CreationTime = item.LastModified.GetValueOrDefault();
        entry.metadata.LastAccessTime = item.LastModified.GetValueOrDefault();
        entry.metadata.Size = item is CloudFolder ? 0L : ((FileSource)item).Length;
        // StoredSize keeps the stored length, so it stays the same when LoadMetadata later
        // replaces Size with OriginalSize.
        entry.metadata.StoredSize = entry.metadata.Size;
        // With a mapper the name is encoded for the drive; without one it is kept as it is.
        entry.name = mapper == null ? item.Name : mapper.ToNativePath(item.Name);
        return entry;
    }

    private void LoadMetadata(CloudFolderBase item)
    {
        if (!this.metadata.Folder)
        {
            if (this.loadType.HasFlag(MetadataLoadType.OriginalModifiedDate))
            {
                DateTime modified = ((FileSource)item).OriginalModifiedDate;
                this.metadata.LastWriteTime = modified;
                this.metadata.LastAccessTime = modified;
            }
            if (this.loadType.HasFlag(MetadataLoadType.OriginalSize))
            {
                this.metadata.Size = ((FileSource)item).OriginalSize;
            }
            this.metadataLoaded = true;
        }
    }

    public FileMetadata GetMetadata()
    {
        // Loads at most once. Folders never set metadataLoaded, but LoadMetadata changes nothing
        // for them.
        if (this.loadType.HasFlag(MetadataLoadType.OnDemand) && !this.metadataLoaded)
        {
            this.LoadMetadata(this.source);
        }
        return this.metadata;
    }

    public string GetName()
    {
        return this.name;
    }

    public override string ToString()
    {
        return this.name;
    }

    public FileEntry()
    {
    }
}
