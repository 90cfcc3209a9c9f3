/*
 * Event data carrying one value of any type, set at construction.
 */
using System;


internal class ValueEventArgs<T0> : EventArgs
{
    #region Properties

    public T0 Value { get; private set; }

    #endregion

    public ValueEventArgs(T0 value)
    {
        Value = value;
    }
}
