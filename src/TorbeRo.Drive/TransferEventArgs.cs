/*
 * Event data carrying a byte size and a completion flag, both fixed at construction because their
 * setters are private. No range check is made on the size.
 */
using System;

internal class TransferEventArgs : EventArgs
{
    private long size;
    private bool completed;

    public TransferEventArgs(long size, bool completed)
    {
        SetSize(size);
        SetCompleted(completed);
    }

    public long GetSize()
    {
        return size;
    }

    private void SetSize(long value)
    {
        size = value;
    }

    public bool GetCompleted()
    {
        return completed;
    }

    private void SetCompleted(bool value)
    {
        completed = value;
    }
}
