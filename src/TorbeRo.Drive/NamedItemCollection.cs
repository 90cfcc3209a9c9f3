using System;
using System.Collections.ObjectModel;

/// <summary>
/// Collection of operation timers keyed by name
/// </summary>
public class NamedItemCollection : KeyedCollection<String, OperationTimer>
{
    /// <summary>
    /// Return key for item
    /// </summary>
    /// <param name="item">item which includes the key</param>
    /// <returns></returns>
    protected override String GetKeyForItem(OperationTimer item)
    {
        // The key is read when the item is added, so renaming an item afterwards leaves it under
        // its old key.
        return item.GetName();
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public NamedItemCollection()
        : base( StringComparer.InvariantCultureIgnoreCase )
    {

    }

    /// <summary>
    /// Return item by key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
	public new OperationTimer this[String key]
    {
        // A missing name returns OperationTimer.NullInstance instead of throwing
        // KeyNotFoundException; lookup ignores case.
        get { return Contains(key) ? base[key] : OperationTimer.NullInstance; }
    }
}
