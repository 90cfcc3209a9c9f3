/*
 * Wraps a cached value together with a status and the UTC time at which each was last set. Both
 * setters stamp their own time, so IsExpired measures age from whichever of the two changed most
 * recently.
 */
using System;

using App.Strings;

using TorbeRo.Drive.Utils;

internal class CacheEntry2<T>
{
    private T entryValue;
    private DateTime valueUpdated;
    private DateTime statusUpdated;
    private CacheElementStatus status;

    public CacheElementStatus Status()
    {
        return this.status;
    }

    public void Status(CacheElementStatus value)
    {
        this.status = value;
        statusUpdated = DateTime.UtcNow;
    }

    public T Value()
    {
        return entryValue;
    }

    public void Value(T value)
    {
        entryValue = value;
        valueUpdated = DateTime.UtcNow;
    }

    public DateTime ValueUpdated()
    {
        return valueUpdated;
    }

    public DateTime StatusUpdated()
    {
        return statusUpdated;
    }

    public CacheEntry2(T value, CacheElementStatus status)
    {
        // A null value is accepted only with status DeleteCommitted or None; any other status
        // throws.
        if (value == null && status != CacheElementStatus.DeleteCommitted && status != CacheElementStatus.None)
        {
            throw new ArgumentNullException(StringTable.Text367(), StringTable.Text368());
        }
        // Value is set before Status, so right after construction statusUpdated is never earlier
        // than valueUpdated.
        this.Value(value);
        this.Status(status);
    }

    public bool IsExpired(TimeSpan timeToLive)
    {
        // Example: a value set at minute 0 and a status set at minute 5, with a ten-minute time to
        // live, expire only after minute 15.
        DateTime lastUpdate = this.ValueUpdated() > StatusUpdated() ? this.ValueUpdated() : StatusUpdated();
        return DateTime.UtcNow - lastUpdate > timeToLive;
    }

    public override string ToString()
    {
        return string.Format(StringTable.Text369(), new object[] { this.status, statusUpdated, entryValue, valueUpdated });
    }
}
