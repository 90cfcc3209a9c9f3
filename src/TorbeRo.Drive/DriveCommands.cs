/*
 * Implements two commands run through CommandBase. DownloadFileCommand streams a byte range of a
 * file and raises chunkRead for each buffer it reads. ItemListCommand loads a folder's items and
 * raises itemFound for each newly seen item. Both constructors validate the request and hand it to
 * the base, and RunInternal reads it back through RootOperation. Handlers are added and removed
 * with compare-and-swap loops, so subscribers can change from other threads without a lock.
 */
using System;
using TorbeRo.Client.Command;
using System.IO;
using System.Threading;

using App.Strings;

internal class DownloadFileCommand : DriveCommandBase
{
    /// <summary>
    /// Each read asks for up to 64 KiB, so no chunk passed to handlers is longer than this.
    /// </summary>
    private const int BufferSize = 65536;
    private EventHandler<ChunkReadEventArgs> chunkRead;

    /// <summary>
    /// Combines the handler into a new delegate and publishes it with CompareExchange. If another
    /// thread changed chunkRead in the meantime, the loop retries against the newer value, so no
    /// concurrent add or remove is lost.
    /// </summary>
    public void AddChunkHandler(EventHandler<ChunkReadEventArgs> value)
    {
        EventHandler<ChunkReadEventArgs> eventHandler = chunkRead;
        EventHandler<ChunkReadEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ChunkReadEventArgs> value2 = (EventHandler<ChunkReadEventArgs>)Delegate.Combine(eventHandler2, value);
            eventHandler = Interlocked.CompareExchange<EventHandler<ChunkReadEventArgs>>(ref chunkRead, value2, eventHandler2);
        } while ((object)eventHandler != (object)eventHandler2);
    }

    /// <summary>
    /// The same compare-and-swap loop using Delegate.Remove; removing a handler that is not
    /// subscribed leaves the list as it was.
    /// </summary>
    public void RemoveChunkHandler(EventHandler<ChunkReadEventArgs> value)
    {
        EventHandler<ChunkReadEventArgs> eventHandler = chunkRead;
        EventHandler<ChunkReadEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ChunkReadEventArgs> value2 = (EventHandler<ChunkReadEventArgs>)Delegate.Remove(eventHandler2, value);
            eventHandler = Interlocked.CompareExchange<EventHandler<ChunkReadEventArgs>>(ref chunkRead, value2, eventHandler2);
        } while ((object)eventHandler != (object)eventHandler2);
    }

    /// <summary>
    /// Casts the operation stored by the base back to the DownloadRequest given to the constructor.
    /// </summary>
    private DownloadRequest Request()
    {
        return (DownloadRequest)base.RootOperation();
    }

    public DownloadFileCommand(DownloadRequest request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(StringTable.Text273());
        }
        // These casts reach the base members that DownloadRequest hides with its offset, length
        // and stream getters.
        if (((OperationParameters)request).GetSession() == null)
        {
            throw new ArgumentNullException(StringTable.Text355());
        }
        if (((OperationParameters)request).GetRemotePath() == null)
        {
            throw new ArgumentNullException(StringTable.Text354());
        }
        if (((OperationParameters)request).GetOptions() == null)
        {
            throw new ArgumentNullException(StringTable.Text276());
        }
        // Here the request's own GetSession is the offset.
        if (request.GetSession() <= -1L)
        {
            throw new NotSupportedException(StringTable.Text356());
        }
        // The request goes to the base through InitializeCancelable, whereas ItemListCommand and
        // LoadItemCommand use Initialize.
        base.InitializeCancelable((ICancelable)request);
    }

    protected override void RunInternal()
    {
        // Builds the virtual path from the base GetOptions and GetRemotePath; the path is used
        // only when the request carries no FileSource.
        string path = ((OperationParameters)this.Request()).GetOptions().ToVirtualPath(((OperationParameters)this.Request()).GetRemotePath());
        FileSource source;
        if (this.Request().GetOptions() != null)
        {
            source = this.Request().GetOptions();
        }
        else
        {
            source = ((OperationParameters)this.Request()).GetSession().GetFileSource(path);
        }
        // Only a RangeFileSource can be opened at an offset; any other source throws
        // NotSupportedException.
        RangeFileSource rangeSource = source as RangeFileSource;
        if (rangeSource != null)
        {
            long offset = this.Request().GetSession();
            // Opens length bytes starting at offset and passes this command as the cancel
            // notifier.
            using (Stream stream = rangeSource.OpenReadStream(this.Request().GetSession(), this.Request().GetRemotePath(), (CancelNotifierAdapter)this, false))
            {
                byte[] buffer = new byte[BufferSize];
                int read;
                while ((read = stream.Read(buffer, 0, BufferSize)) > 0)
                {
                    // Example: with offset 100 and reads of 65536 and then 1000 bytes, handlers
                    // see chunks at offsets 100 and 65636.
                    this.OnChunkRead(buffer, offset, read);
                    offset += read;
                }
            }
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Handlers run synchronously on the reading thread, and the next read overwrites the shared
    /// buffer once they return.
    /// </summary>
    private void OnChunkRead(byte[] buffer, long offset, int count)
    {
        if (chunkRead != null)
        {
            chunkRead(this, new ChunkReadEventArgs(offset, buffer, count));
        }
    }
}

internal class ItemListCommand : DriveCommandBase
{
    private EventHandler<ItemEventArgs> itemFound;
    /// <summary>
    /// How many of the folder's items have already been raised, so each ItemsLoaded event reports
    /// only the items added since the last one.
    /// </summary>
    private int reportedCount;

    public void AddItemHandler(EventHandler<ItemEventArgs> value)
    {
        EventHandler<ItemEventArgs> eventHandler = itemFound;
        EventHandler<ItemEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ItemEventArgs> value2 = (EventHandler<ItemEventArgs>)Delegate.Combine(eventHandler2, value);
            eventHandler = Interlocked.CompareExchange<EventHandler<ItemEventArgs>>(ref itemFound, value2, eventHandler2);
        } while ((object)eventHandler != (object)eventHandler2);
    }

    public void RemoveItemHandler(EventHandler<ItemEventArgs> value)
    {
        EventHandler<ItemEventArgs> eventHandler = itemFound;
        EventHandler<ItemEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ItemEventArgs> value2 = (EventHandler<ItemEventArgs>)Delegate.Remove(eventHandler2, value);
            eventHandler = Interlocked.CompareExchange<EventHandler<ItemEventArgs>>(ref itemFound, value2, eventHandler2);
        } while ((object)eventHandler != (object)eventHandler2);
    }

    public ItemListCommand(ListRequest request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(StringTable.Text273());
        }
        if (((OperationParameters)request).GetSession() == null)
        {
            throw new ArgumentNullException(StringTable.Text274());
        }
        base.Initialize(request);
    }

    private ListRequest Request()
    {
        return (ListRequest)base.RootOperation();
    }

    protected override void RunInternal()
    {
        // The listed path comes from the base GetOptions and GetRemotePath, not from the request's
        // own GetSession.
        string text = ((OperationParameters)this.Request()).GetOptions().ToVirtualPath(((OperationParameters)this.Request()).GetRemotePath());
        Log.InfoFormat4(StringTable.Text333(), Thread.CurrentThread.ManagedThreadId, text);
        try
        {
            CloudFolder folder = ((OperationParameters)this.Request()).GetSession().GetFolder(text, true);
            folder.Invalidate();
            // Reset before subscribing, so each run reports the folder's items from the first one.
            this.reportedCount = 0;
            folder.AddItemsLoadedHandler(new ItemsLoadedEventHandler(this.OnItemsLoaded));
            try
            {
                CloudFolderBase[] items = folder.LoadItems((CancelNotifierAdapter)this);
                Log.InfoFormat3(StringTable.Text359(), Thread.CurrentThread.ManagedThreadId, text, items.Length);
            }
            finally
            {
                // A new delegate for the same method and target compares equal, so the handler
                // added above is removed even when LoadItems throws.
                folder.RemoveItemsLoadedHandler(new ItemsLoadedEventHandler(this.OnItemsLoaded));
            }
        }
        finally
        {
            // This runs on success and on failure, so a caller waiting on the request's completion
            // event is released either way.
            Log.InfoFormat4(StringTable.Text360(), Thread.CurrentThread.ManagedThreadId, text);
            if (this.Request().GetRemotePath() != null)
            {
                this.Request().GetRemotePath().Set();
            }
        }
    }

    /// <summary>
    /// Each event carries the whole list loaded so far, and items from reportedCount up to Count
    /// are new. Example: events with counts 3 and then 5 raise items 0 to 2, then items 3 and 4.
    /// </summary>
    private void OnItemsLoaded(object sender, ItemsLoadedEventArgs e)
    {
        if (e.Count() > 0)
        {
            for (int i = this.reportedCount; i < e.Count(); i++)
            {
                this.OnItemFound(e.Items()[i]);
            }
            this.reportedCount = e.Count();
        }
    }

    private void OnItemFound(CloudFolderBase item)
    {
        if (this.itemFound != null)
        {
            // ItemEventArgs rejects a null item, so a null entry in the loaded list throws here.
            this.itemFound(this, new ItemEventArgs(item));
        }
    }

    public override string ToString()
    {
        return string.Format(StringTable.Text361(), ((OperationParameters)this.Request()).GetRemotePath(), this.Request().GetSession());
    }
}
