/*
 * Keeps an in-memory table of cached directory entries, each keyed by a path and a name, and
 * updates it when items are added, invalidated, renamed or moved. Every read and write of the
 * table happens under one lock object. Remove holds that lock while calling Record, which takes it
 * again; this works because Monitor locks are re-entrant for the same thread. Record adjusts the
 * cached listings of an item's old and new parents, and Remove applies a folder rename to every
 * key at or beneath the old folder path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using App.Strings;

class ResourceCache : ILogStore
{
    #region Fields

    /// <summary>
    /// Keys are matched with CacheKey.Comparer rather than default equality, so two keys count as
    /// the same whenever that comparer says so.
    /// </summary>
    private Dictionary<CacheKey, CacheEntry> monitoredPaths = InitializeMonitoredPaths();
    /// <summary>
    /// Guards every access to monitoredPaths, because a Dictionary is not safe for concurrent
    /// writes.
    /// </summary>
    private object syncLock = new object();
    /// <summary>
    /// Only Record uses this, to decide whether a rename stayed in the same directory regardless of
    /// letter case.
    /// </summary>
    private readonly StringComparer stringComparer = StringComparer.OrdinalIgnoreCase;
    #endregion

    #region Constructors

    public ResourceCache()
        : base()
    {

    }
    #endregion

    #region Public Members

    /// <summary>
    /// Returns the entry stored under the key, or null when there is none; no entry is created.
    /// </summary>
    public FolderCacheEntry Lookup(CacheKey path)
    {
        lock (this.syncLock)
        {
            if (this.monitoredPaths.ContainsKey(path))
            {
                return this.monitoredPaths[path];
            }

            return null;
        }
    }

    /// <summary>
    /// Registers a new entry only: an existing entry for the same parent path and name throws
    /// ArgumentException, so callers must not register a path twice.
    /// </summary>
    public FolderCacheEntry Query(string parentPath, string fileName, SyncMode syncKind)
    {
        CacheKey idKey = new CacheKey(parentPath, fileName);
        CacheEntry status;

        lock (this.syncLock)
        {
            if (this.monitoredPaths.ContainsKey(idKey))
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.CurrentCulture, StringTable.Text188, parentPath, fileName));
            }

            status = new CacheEntry(parentPath, fileName, syncKind, false);
            this.monitoredPaths[idKey] = status;
        }

        return status;
    }

    /// <summary>
    /// Drops the entry for the key entirely; an unknown key is ignored.
    /// </summary>
    public void Append(CacheKey path)
    {
        CacheEntry status;

        lock (this.syncLock)
        {
            if (!this.monitoredPaths.TryGetValue(path, out status))
            {
                return;
            }

            this.monitoredPaths.Remove(path);
        }
    }

    /// <summary>
    /// Keeps the entry but discards its cached children so they must be rebuilt; an unknown key
    /// does nothing.
    /// </summary>
    public void Store(CacheKey path)
    {
        CacheEntry status;

        lock (this.syncLock)
        {
            if (!this.monitoredPaths.TryGetValue(path, out status))
            {
                return;
            }

            status.ClearChildren();
        }
    }

    /// <summary>
    /// A directory's own listing is stored under its path paired with the name StringTable.Text181,
    /// which is how the parent and folder entries are found here.
    /// </summary>
    public void Record(string oldDirectoryPath, string oldName, string newDirectoryPath, string newName, bool isFolder)
    {
        string oldFullPath = PathBuilder.Combine(oldDirectoryPath, oldName);
        string newFullPath = PathBuilder.Combine(newDirectoryPath, newName);

        lock (this.syncLock)
        {
            // The parent directory is unchanged, so this is a plain rename and the child is
            // renamed in place in the parent's listing.
            if (this.stringComparer.Equals(oldDirectoryPath, newDirectoryPath))
            {
                CacheKey parentKey = new CacheKey(oldDirectoryPath, StringTable.Text181);
                CacheEntry parent;

                if (this.monitoredPaths.TryGetValue(parentKey, out parent))
                {
                    parent.RenameChild(oldName, newName);
                }

                if (isFolder)
                {
                    CacheKey folderKey = new CacheKey(oldFullPath, StringTable.Text181);

                    if (this.monitoredPaths.ContainsKey(folderKey))
                    {
                        CacheEntry folder = this.monitoredPaths[folderKey];
                        // The folder's key includes its path, so the entry is re-keyed under the
                        // new full path or later lookups would miss it.
                        folder.DirectoryPath = PathBuilder.Combine(newDirectoryPath, newName);
                        this.monitoredPaths.Remove(folderKey);
                        this.monitoredPaths.Add(new CacheKey(newFullPath, StringTable.Text181), folder);
                    }
                }
            }
            else
            {
                // For a cross-directory move, the cached child is taken from the old parent's
                // listing and stored under the new name in the new parent's listing.
                CacheKey sourceKey = new CacheKey(oldDirectoryPath, StringTable.Text181);
                CacheKey targetKey = new CacheKey(newDirectoryPath, StringTable.Text181);
                CacheValue child = null;
                CacheEntry source;
                CacheEntry target;

                if (this.monitoredPaths.TryGetValue(sourceKey, out source))
                {
                    child = source.GetChild(oldName);
                }

                if (this.monitoredPaths.TryGetValue(targetKey, out target))
                {
                    // If the old listing is not cached or lacks the item, the target listing is
                    // cleared rather than left without the moved item.
                    if (child == null)
                    {
                        target.ClearChildren();
                    }
                    else
                    {
                        target.ReplaceChild(newName, child);
                    }
                }

                // A moved folder's own entries are dropped under both paths instead of being
                // re-keyed, so they must be queried again.
                if (isFolder)
                {
                    this.monitoredPaths.Remove(new CacheKey(oldFullPath, StringTable.Text181));
                    this.monitoredPaths.Remove(new CacheKey(newFullPath, StringTable.Text181));
                }
            }
        }
    }

    private static Dictionary<CacheKey, CacheEntry> InitializeMonitoredPaths()
    {
        return new Dictionary<CacheKey, CacheEntry>(CacheKey.Comparer);
    }

    #endregion
    /// <summary>
    /// Rename the cached entries to account for a folder rename/move
    /// </summary>
    /// <param name="oldPath">Old path</param>
    /// <param name="newPath">New path</param>
    public void Remove(string oldPath, string newPath)
    {
        // Trimming makes "C:\a\" and "C:\a" match the same keys; every trailing separator is
        // removed.
        oldPath = oldPath.TrimEnd(Path.DirectorySeparatorChar);

        string removeStartPath = string.Format(CultureInfo.CurrentCulture, StringTable.Text189, oldPath, Path.DirectorySeparatorChar);

        bool lockTaken = false;
        try
        {
            // Passing lockTaken lets the finally block release the lock only if it was actually
            // acquired.
            Monitor.Enter(this.syncLock, ref lockTaken);
            // The matching keys are copied to a list first because the loop removes and adds
            // dictionary keys, which would invalidate an enumeration of the live key collection.
            List<CacheKey> updateList = new List<CacheKey>(this.monitoredPaths.Keys.Where<CacheKey>(f => f.Path.StartsWith(removeStartPath) || f.Path.Equals(oldPath, StringComparison.OrdinalIgnoreCase)));

            for (int index = updateList.Count - 1; index >= 0; index--)
            {
                try
                {
                    CacheKey path = updateList[index];

                    // The folder's own key goes to Record, which splits both paths into parent and
                    // last segment and handles the item as a folder.
                    if (path.Path.Equals(oldPath, StringComparison.OrdinalIgnoreCase))
                    {
                        string oldKeyDirPath = DirectoryAccess.GetParentPath(oldPath, Path.DirectorySeparatorChar);
                        string oldKeyFileName = PathSplitter.GetLastSegment(oldPath, Path.DirectorySeparatorChar);
                        string newKeyDirPath = DirectoryAccess.GetParentPath(newPath, Path.DirectorySeparatorChar);
                        string newKeyFileName = PathSplitter.GetLastSegment(newPath, Path.DirectorySeparatorChar);

                        this.Record(oldKeyDirPath, oldKeyFileName, newKeyDirPath, newKeyFileName, true);
                    }
                    else
                    {
                        // Each descendant entry keeps its object and name; only its DirectoryPath
                        // and the path in its key move under newPath.
                        CacheEntry status = this.monitoredPaths[path];

                        // Update Path
                        status.DirectoryPath = DirectoryAccess.ResolveRelativePath(path.Path, oldPath, newPath, Path.DirectorySeparatorChar);

                        // make new item, delete old
                        this.monitoredPaths.Remove(path);
                        this.monitoredPaths.Add(new CacheKey(status.DirectoryPath, path.Name), status);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one key is logged and the loop continues, so the remaining keys
                    // are still updated.
                    Log.Error2(StringTable.Text190, ex);
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(this.syncLock);
            }
        }
    }
}
