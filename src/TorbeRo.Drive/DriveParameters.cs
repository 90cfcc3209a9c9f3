/// <summary>
/// Mutable parameter holder. OperationBase requires session, remote path and options to be set
/// before construction.
/// </summary>
public class OperationParameters : ICancelable
{
    private CloudConnection session;
    private string fullKeyName;
    private IPathMapper options;
    private long? maxSize;

    public CloudConnection GetSession()
    {
        return session;
    }

    public void SetSession(CloudConnection value)
    {
        session = value;
    }

    public string GetRemotePath()
    {
        return fullKeyName;
    }

    public void SetRemotePath(string value)
    {
        fullKeyName = value;
    }

    internal IPathMapper GetOptions()
    {
        return options;
    }

    internal void SetOptions(IPathMapper value)
    {
        options = value;
    }

    /// <summary>
    /// When set, OperationBase uses this as the operation id.
    /// </summary>
    internal long? GetMaxSize()
    {
        return maxSize;
    }

    internal void SetMaxSize(long? value)
    {
        maxSize = value;
    }

    public OperationParameters()
    {
    }
}

public class ExtendedOperationParameters : OperationParameters
{
    private bool enabled;

    /// <summary>
    /// Hides the base GetSession: through this type it returns the enabled flag, through an
    /// OperationParameters reference it returns the connection.
    /// </summary>
    public new bool GetSession()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public ExtendedOperationParameters()
    {
    }
}
