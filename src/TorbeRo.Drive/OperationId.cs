using System;
using App.Strings;

/// <summary>
/// Represents the unique identity of an operation
/// </summary>
public struct OperationId : IComparable, IComparable<OperationId>
{
    /// <summary>
    /// This is the integer used to uniquely identify operations.
    /// Can also used to identify relative age by comparisons
    /// </summary>
    long Val;

    /// <summary>
    /// Gets the value of the id
    /// </summary>
    public long Value
    {
        get
        {
            return this.Val;
        }
    }

    public OperationId(long value)
    {
        this.Val = value;
    }

    #region Operator and conversion overrides

    public override int GetHashCode()
    {
        return this.Value.GetHashCode();
    }

    public int CompareTo(OperationId other)
    {
        return this.Value.CompareTo(other.Value);
    }

    #region IComparable Members

    /// <summary>
    /// Comparing with any object that is not an OperationId, including null, throws
    /// NotSupportedException instead of returning an order.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (!(obj is OperationId))
        {
            throw new NotSupportedException(StringTable.Text255());
        }

        return CompareTo((OperationId)obj);
    }

    #endregion

    /// <summary>
    /// All four operators go through CompareTo, so they order ids by their numeric value. The
    /// struct does not override Equals, so Equals may not agree with these operators.
    /// </summary>
    public static bool operator >(OperationId x, OperationId y)
    {
        return (OperationId.Compare(x, y) > 0);
    }

    public static bool operator <(OperationId x, OperationId y)
    {
        return (OperationId.Compare(x, y) < 0);
    }

    public static bool operator ==(OperationId x, OperationId y)
    {
        return OperationId.Compare(x, y) == 0;
    }

    public static bool operator !=(OperationId x, OperationId y)
    {
        return !(OperationId.Compare(x, y) == 0);
    }

    private static int Compare(OperationId x, OperationId y)
    {
        return x.CompareTo(y);
    }

    #endregion

    /// <summary>
    /// Gets an <see cref="System.Collections.Generic.IComparer{T}"/> that can compare operation ids
    /// </summary>
    /// <returns>The comparer</returns>
    public static System.Collections.Generic.IComparer<OperationId> CreateComparer()
    {
        return new IdComparer();
    }

    public override string ToString()
    {
        return Val.ToString();
    }

    #region Helping Classes

    private class IdComparer : System.Collections.Generic.IComparer<OperationId>
    {
        #region IComparer<OperationId> Members

        public int Compare(OperationId x, OperationId y)
        {
            return OperationId.Compare(x, y);
        }

        #endregion
    };

    #endregion
};
