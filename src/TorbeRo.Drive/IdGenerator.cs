using System.Threading;

/// <summary>
/// Assists in assigning unique ids for operations
/// </summary>
static class IdGenerator
{
    /// <summary>
    /// This is the master integer that will give us our id
    /// </summary>
    static long global;

    /// <summary>
    /// Gets the next available id
    /// </summary>
    /// <returns>The next available id</returns>
    public static OperationId Next()
    {
        long newVal = Interlocked.Increment(ref global);
        return new OperationId(newVal);
    }

    /// <summary>
    /// Sets the current id value
    /// </summary>
    /// <param name="val">The value to set the current id to</param>
    public static void Reset(long val)
    {
        Interlocked.Exchange(ref global, val);
    }
}
