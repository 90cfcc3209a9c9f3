/*
 * Exposes a CachedFileElement through IWriteStream. WriteBlock passes the caller's buffer, count
 * and position straight to the element's Read and returns its result, and ToString formats the
 * element's virtual path.
 */
using System;

using App.Strings;

internal class ContentStreamWrapper : IWriteStream, IDisposable 
{
    private CachedFileElement versionCacheItem;

    public ContentStreamWrapper(CachedFileElement versionCacheItem) 
    {
        if (versionCacheItem == null)
            throw new ArgumentNullException(StringTable.Text150());
        this.versionCacheItem = versionCacheItem;
    }

    public int WriteBlock(byte[] data, int bytesNeedToRead, long position)
    {
        return this.versionCacheItem.Read(data, bytesNeedToRead, position);
    }

    public void Dispose() 
    {
    }

    public override string ToString() 
    {
        return string.Format(StringTable.Text151(), this.versionCacheItem.GetVirtualPath());
    }
}
