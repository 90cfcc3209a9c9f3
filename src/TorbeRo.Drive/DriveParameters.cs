/// <summary>
/// Carries what an operation needs: the cloud session, remote path, path mapper and an optional
/// restored operation id, each with a get and set pair; OperationBase requires the first three to
/// be set.
/// </summary>
public class OperationParameters : ICancelable
{
    private CloudConnection session;
    private string fullKeyName;
    private IPathMapper options;
    private long? operationId;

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
    /// The id of an operation restored from the cache database; when set, OperationBase uses it as
    /// the operation id.
    /// </summary>
    internal long? GetOperationId()
    {
        return operationId;
    }

    internal void SetOperationId(long? value)
    {
        operationId = value;
    }

    public OperationParameters()
    {
    }
}

/// <summary>
/// Adds an enabled flag. Its GetSession hides the base accessor and returns that flag, so calls
/// through this type get a bool, while calls through OperationParameters still get the session.
/// </summary>
public class ExtendedOperationParameters : OperationParameters
{
    private bool enabled;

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
