/*
 * Defines event arguments that each carry one non-null value: ItemEventArgs carries a
 * CloudFolderBase found by a listing, and RequestEventArgs carries a CacheValue result. Each
 * constructor throws ArgumentNullException on null. After construction the value can be read
 * through a public getter but set only through a private setter.
 */
using System;

using App.Strings;

internal class ItemEventArgs : EventArgs
{
    private CloudFolderBase item;

    public CloudFolderBase Item()
    {
        return item;
    }

    private void Item(CloudFolderBase value)
    {
        item = value;
    }

    public ItemEventArgs(CloudFolderBase item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.Text357());
        }
        this.Item(item);
    }
}

public class RequestEventArgs : EventArgs
{
    private CacheValue result;

    public CacheValue Result()
    {
        return result;
    }

    private void Result(CacheValue value)
    {
        result = value;
    }

    public RequestEventArgs(CacheValue result)
    {
        if (result == null)
        {
            throw new ArgumentNullException(StringTable.Text358());
        }
        this.Result(result);
    }
}
