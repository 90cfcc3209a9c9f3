/*
 * Event data carrying whether an operation succeeded, set once by the constructor.
 */
using System;

class ResultEventArgs : EventArgs
{
    public bool IsSucceeded { get; private set; }

    internal ResultEventArgs(bool succeeded)
    {
        IsSucceeded = succeeded;
    }
}
