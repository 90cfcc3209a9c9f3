/*
 * Tracks storage use against a destination's space limit. The used size starts as the
 * destination's used space plus the database's outside-report size. ReserveSpace moves bytes from
 * reserved to used and records the total in the database. Each change of the used size starts a
 * background check that raises the near-limit event once the outside-report size reaches 100 MB.
 * EnsureSpaceAvailable throws a quota exception when the used, reserved and requested bytes
 * together would pass the limit.
 */
using System;
using App.Strings;
using TorbeRo.Drive.WebService.MBS;
using TorbeRo.Drive.DatabaseCache;

class StorageQuota
{
    private BackupDestination backupDest;
    private DatabaseManager databaseManager;
    private long soSizeCache_ReportOnly = 0;
    private long soSizeCache = 0;
    private EventHandler<ProgressEventArgs> onlineSizeNearToLimitHandler;
    private long reservedSize;
    private long spaceLimit;

    public void AddUsedSpaceChangedHandler(EventHandler<ProgressEventArgs> value)
    {
        onlineSizeNearToLimitHandler = (EventHandler<ProgressEventArgs>)System.Delegate.Combine(onlineSizeNearToLimitHandler, value);
    }

    public void RemoveUsedSpaceChangedHandler(EventHandler<ProgressEventArgs> value)
    {
        onlineSizeNearToLimitHandler = (EventHandler<ProgressEventArgs>)System.Delegate.Remove(onlineSizeNearToLimitHandler, value);
    }

    public StorageQuota(BackupDestination backupDestination, TorbeRo.Drive.DatabaseCache.IDatabaseCache databaseCache)
    {
        if (null == backupDestination)
        {
            throw new ArgumentNullException("backupDestination");
        }

        if (null == databaseCache)
        {
            throw new ArgumentNullException("databaseCache");
        }

        this.backupDest = backupDestination;

        SetSpaceLimit(this.backupDest.SpaceLimit);
        this.databaseManager = (DatabaseManager)databaseCache;
        // Read once here; the near-limit check reads the database again rather than this field.
        this.soSizeCache_ReportOnly = this.databaseManager.GetUsedSpaceOutsideReport();

        this.soSizeCache = this.backupDest.UsedSpace + this.soSizeCache_ReportOnly;
    }

    public long GetReservedSize()
    {
        return reservedSize;
    }

    public void SetReservedSize(long value)
    {
        reservedSize = value;
    }

    public long GetUsedSize()
    {
        return soSizeCache;
    }

    private void SetUsedSize(long value)
    {
        soSizeCache = value;
        // Every update queues the near-limit check on a thread-pool thread, so handlers run off
        // the caller's thread.
        OnNearToLimitAsync();
    }

    /// <summary>
    /// Moves size from reserved to used and records the new used total in the session. It is
    /// recorded before the used size changes, because that change starts the check that reads it.
    /// </summary>
    public void ReserveSpace(long size)
    {
        long used = GetUsedSize() + size;
        this.databaseManager.SetUsedSizeInSesion(used);
        SetUsedSize(used);
        // Example: with used 500 and reserved 300, ReserveSpace(200) leaves used at 700 and
        // reserved at 100.
        SetReservedSize(GetReservedSize() - size);
    }

    public long GetSpaceLimit()
    {
        return spaceLimit;
    }

    public void SetSpaceLimit(long value)
    {
        spaceLimit = value;
    }

    /// <summary>
    /// Stores the used size as reported and returns it. The used size already holds the
    /// outside-report size it started with, so that is not added again.
    /// </summary>
    public long ReportUsedSpace()
    {
        long usedSize = GetUsedSize();
        this.databaseManager.SetUsedSizeOfReport(usedSize);
        return usedSize;
    }

    internal void ResetOutsideReportSize(long size)
    {
        soSizeCache_ReportOnly = 0;
    }

    public void EnsureSpaceAvailable(long size, bool includeReserved = true)
    {
        // Example: used 900, reserved 50, size 60 and limit 1000 give 1010, which throws; with
        // includeReserved false the total is 960, which passes.
        long requiredSize = GetUsedSize() + (includeReserved ? GetReservedSize() : 0) + size;
        if (requiredSize <= GetSpaceLimit())
        {
            return;
        }

        Log.Error2(string.Format(StringTable.Text272(), requiredSize, GetSpaceLimit()), ErrorFactory.CreateQuotaExceededException());
        throw ErrorFactory.CreateQuotaExceededException();
    }

    private void OnNearToLimit(long usedSpace)
    {
        if (null != onlineSizeNearToLimitHandler)
        {
            onlineSizeNearToLimitHandler(this, new ProgressEventArgs(usedSpace));
        }
    }

    private void OnNearToLimitAsync()
    {
        AsyncNotifyDelegate work = new AsyncNotifyDelegate(CheckFreeSpaceOnDisk);
        work.BeginInvoke(null, null);
    }

    private void CheckFreeSpaceOnDisk()
    {
        long usedSpace = this.databaseManager.GetUsedSpaceOutsideReport();
        // Compares the database's current outside-report size, not the used size, with the 100 MB
        // threshold, and handlers receive that size.
        if (usedSpace >= StorageQuota.OffserReport)
        {
            OnNearToLimit(usedSpace);
        }
    }

    private delegate void AsyncNotifyDelegate();

    const long OffserReport = 100 * 1024 * 1024;
}
