partial class OperationScheduler
{
    /// <summary>
    /// Lets the operations waiting for a failed operation go on. The failed one stays registered
    /// (Retrying, so newer operations do not wait for it) and stays in the cache database.
    /// </summary>
    public void Release(IOperation operation)
    {
        lock (QueueListLock)
        {
            lock (WaitingOnLock)
            {
                if (wait_handles.Contains(operation.GetId()))
                {
                    wait_handles[operation.GetId()].Completed.Set();
                }
            }
        }
    }
}
