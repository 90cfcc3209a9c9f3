/*
 * Holds parameter and result carriers for drive operations. Request classes derive from
 * OperationParameters and result classes from EncryptionContext; each stores its values in private
 * fields behind a getter and a separate setter method. Several getters hide base members with new,
 * so the field a call returns depends on the static type it is called through. On an ItemRequest,
 * GetSession returns the enabled flag, but through an OperationParameters reference it reaches the
 * base member, which is how the commands read the base values. CompletionEventArgs reports whether
 * an operation succeeded and which exception ended it.
 */
using System;
using System.Threading;

using TorbeRo.Drive;

public class CompletionEventArgs : EventArgs
{
    /// <summary>
    /// Both fields are set once by the constructor through private setters, so the arguments cannot
    /// change after they are raised.
    /// </summary>
    private bool succeeded;
    private Exception error;

    public bool Succeeded()
    {
        return succeeded;
    }

    private void Succeeded(bool value)
    {
        succeeded = value;
    }

    public Exception Error()
    {
        return error;
    }

    private void Error(Exception value)
    {
        error = value;
    }

    public CompletionEventArgs(bool succeeded, Exception error)
    {
        this.Succeeded(succeeded);
        this.Error(error);
    }
}

public class ItemRequest : OperationParameters
{
    private bool enabled;

    /// <summary>
    /// Hides the base GetSession; callers holding an OperationParameters reference get the base
    /// member instead.
    /// </summary>
    public new bool GetSession()
    {
        return enabled;
    }

    public void IsEnabled(bool value)
    {
        enabled = value;
    }

    public ItemRequest()
    {
    }
}

internal class DownloadRequest : OperationParameters
{
    private long offset;
    private long length;
    private FileSource stream;

    /// <summary>
    /// DownloadFileCommand reads this offset and refuses any value at or below -1.
    /// </summary>
    public new long GetSession()
    {
        return offset;
    }

    public void Offset(long value)
    {
        offset = value;
    }

    /// <summary>
    /// The number of bytes to read from the offset, passed to OpenReadStream.
    /// </summary>
    public new long GetRemotePath()
    {
        return length;
    }

    public void Length(long value)
    {
        length = value;
    }

    /// <summary>
    /// When this is null, DownloadFileCommand asks the session for a FileSource by virtual path.
    /// </summary>
    public new FileSource GetOptions()
    {
        return stream;
    }

    public void Stream(FileSource value)
    {
        stream = value;
    }

    public DownloadRequest()
    {
    }
}

public class MetadataRequest : OperationParameters
{
    private MetadataLoadType loadType;

    public new MetadataLoadType GetSession()
    {
        return loadType;
    }

    public void LoadType(MetadataLoadType value)
    {
        loadType = value;
    }

    public MetadataRequest()
    {
    }
}

public class ListRequest : OperationParameters
{
    private string remotePath;
    /// <summary>
    /// When not null, ItemListCommand sets this event once its run ends, whether loading succeeded
    /// or threw.
    /// </summary>
    private ManualResetEvent completion;
    private MetadataLoadType loadType;

    /// <summary>
    /// Returns the remote path, which ItemListCommand shows in ToString. The path it lists is built
    /// from the base members instead.
    /// </summary>
    public new string GetSession()
    {
        return remotePath;
    }

    public new void SetRemotePath(string value)
    {
        remotePath = value;
    }

    public new ManualResetEvent GetRemotePath()
    {
        return completion;
    }

    public void Completion(ManualResetEvent value)
    {
        completion = value;
    }

    public new MetadataLoadType GetOptions()
    {
        return loadType;
    }

    public void LoadType(MetadataLoadType value)
    {
        loadType = value;
    }

    public ListRequest()
    {
    }
}

internal class RangeRequest : OperationParameters
{
    private long start;
    private long end;
    /// <summary>
    /// Read back through the hiding GetOptions, so a caller must hold a RangeRequest to see it.
    /// </summary>
    private int chunkSize;

    public new long GetSession()
    {
        return start;
    }

    public void Start(long value)
    {
        start = value;
    }

    public new long GetRemotePath()
    {
        return end;
    }

    public void End(long value)
    {
        end = value;
    }

    public new int GetOptions()
    {
        return chunkSize;
    }

    public void ChunkSize(int value)
    {
        chunkSize = value;
    }

    public RangeRequest()
    {
    }
}

public class PathRequest : OperationParameters
{
    private string remotePath;
    private IFileStreamSource parent;

    /// <summary>
    /// Hides the base GetSession; GetRemotePath below likewise returns the parent rather than a
    /// path.
    /// </summary>
    public new string GetSession()
    {
        return remotePath;
    }

    public new void SetRemotePath(string value)
    {
        remotePath = value;
    }

    public new IFileStreamSource GetRemotePath()
    {
        return parent;
    }

    public void Parent(IFileStreamSource value)
    {
        parent = value;
    }

    public PathRequest()
    {
    }
}

public class TextResult : EncryptionContext
{
    private string remotePath;

    public new string GetRemotePath()
    {
        return remotePath;
    }

    public new void SetRemotePath(string value)
    {
        remotePath = value;
    }

    public TextResult()
    {
    }
}

public class StateResult : EncryptionContext
{
    private IFileInfo state;
    /// <summary>
    /// Read back through GetMaxSize, the only accessor for this flag.
    /// </summary>
    private bool changed;

    public new IFileInfo GetRemotePath()
    {
        return state;
    }

    public void State(IFileInfo value)
    {
        state = value;
    }

    public bool GetMaxSize()
    {
        return changed;
    }

    public void Changed(bool value)
    {
        changed = value;
    }

    public StateResult()
    {
    }
}

/// <summary>
/// A mutable holder whose single public field is read and written directly.
/// </summary>
internal class PathInfo
{
    public string fullPath;

    public PathInfo()
    {
    }
}
