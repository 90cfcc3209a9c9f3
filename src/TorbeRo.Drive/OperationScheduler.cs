/*
 * Makes an operation's completion wait for earlier-registered operations that conflict with it.
 * Register compares each new operation with every registered operation that has a smaller id. Each
 * conflicting pair is recorded in two mirror maps: Waits, keyed by the later operation, and
 * WaitingOn, keyed by the earlier one. Register also gives each non-retrying operation a
 * manual-reset event and hooks Finished onto its completion. When the later operation completes,
 * Finished blocks until the earlier operations' events are set by Unregister, then clears the
 * records and frees any event nothing else waits on. The shared maps and lists are guarded by two
 * locks, taken in the same order throughout: the list lock first, then the waiting lock.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using App.Strings;

/// <summary>
/// Tracks asynchronous operations, ensuring that an operation does not complete before earlier submitted operations that conflict with it
/// </summary>
partial class OperationScheduler
{
    #region MemberVariables

    /// <summary>
    /// The handler whose operations we are managing
    /// </summary>
    private IOperationHandler Handler;

    /// <summary>
    /// Whether the cache database is informed of removed operations
    /// </summary>
    private bool NotificationsEnabled;

    /// <summary>
    /// This is a list of all the Operations that are currently/will be kept running
    /// </summary>
    private SortedList<OperationId, IOperation> ExecutingOperation = new SortedList<OperationId, IOperation>();

    /// <summary>
    /// This is the lock object for adding/removing items to/from the sortedlists
    /// </summary>
    private object QueueListLock = new object();

    /// <summary>
    /// This is a collection of all the wait handles that each operation in the Operation Queue has.
    /// This data structure is used to find operations to wait on
    /// </summary>
    private WaitHandleEntryCollection wait_handles = new WaitHandleEntryCollection();

    /// <summary>
    /// This is a list of all the operations that a certain operation waits on
    /// </summary>
    private Dictionary<OperationId, List<OperationId>> Waits = new Dictionary<OperationId, List<OperationId>>();

    /// <summary>
    /// This is a list of all the operations that are waiting on a specific operation
    /// </summary>
    private Dictionary<OperationId, List<OperationId>> WaitingOn = new Dictionary<OperationId, List<OperationId>>();

    /// <summary>
    /// This is the lock object used for modifying the WaitingOn and Waits list
    /// </summary>
    private object WaitingOnLock = new object();

    #endregion

    #region Constructors
    /// <summary>
    /// Requires a non-null handler, which is only stored here. Cache database notifications from
    /// Unregister start enabled, and CancelAll turns them off.
    /// </summary>
    public OperationScheduler(IOperationHandler handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(StringTable.Text209());
        }

        this.Handler = handler;
        this.NotificationsEnabled = true;
    }
    #endregion

    #region Public Methods.
    /// <summary>
    /// Adds an operation to the registered list. Unless the operation is retrying, also records
    /// which earlier conflicting operations it must wait on. Only operations with a smaller id are
    /// checked, so every dependency points from a newer operation to an older one and no cycle can
    /// form. Example: with ids 3 and 5 registered and a new operation 7 that conflicts only with 3,
    /// Waits[7] becomes {3} and WaitingOn[3] becomes {7}.
    /// </summary>
    public void Register(IOperation operation)
    {
        // The scan and the insert happen under one lock hold, so they see a single consistent
        // list. MakeWaitingOn takes the waiting lock inside this one, the same order Finished and
        // Unregister use, so the two locks are never taken in opposite orders.
        lock (QueueListLock)
        {
            // A retrying operation gets no new event and no new dependencies. It is only put back
            // into the list below if it is not already there.
            if (operation.GetStatus() != OperationStatus.Retrying)
            {
                // Entries are keyed by id, so registering the same operation again keeps its
                // existing event, even one that has already been set.
                if (!wait_handles.Contains(operation.GetId()))
                {
                    wait_handles.Add(new WaitHandleEntry(operation));
                }

                // The list is sorted through OperationId's comparison, so this walks registered
                // operations in ascending id order.
                foreach (IOperation op in ExecutingOperation.Values)
                {
                    // The < operator compares the underlying long values, so an operation never
                    // waits on itself or on a later one.
                    if (op.GetId() < operation.GetId())
                    {
                        // Retrying operations already in the list are never chosen as something to
                        // wait on.
                        if (op.GetStatus() != OperationStatus.Retrying)
                        {
                            // The new operation goes first. The argument order matters because
                            // OperationsConflict picks its branch from the type of its first
                            // argument.
                            if (OperationsConflict(operation, op))
                            {
                                Log.InfoFormat2(StringTable.Text250(), new object[] { operation.GetDescription(), operation.GetId(), op.GetDescription(), op.GetId() });
                                this.MakeWaitingOn(operation, op);
                            }
                        }
                    }
                }
            }

            // Finished is attached only when the operation is first inserted. Re-registering an
            // operation that is still in the list therefore does not attach the handler a second
            // time.
            if (!ExecutingOperation.ContainsKey(operation.GetId()))
            {
                ExecutingOperation.Add(operation.GetId(), operation);
                // Finished receives the operation as its sender and casts it back to IOperation.
                operation.AddCompleted(new EventHandler<EventArgs>(this.Finished));
            }
        }
    }

    /// <summary>
    /// Records one dependency in both directions. Waits maps the waiter to the ids it waits for,
    /// and WaitingOn maps the waitee to its waiters. Both lists are created on first use. Finished
    /// reads the first map to know what to block on. Unregister and Finished read the second map to
    /// decide when the waitee's event can be disposed.
    /// </summary>
    private void MakeWaitingOn(IOperation waiter, IOperation waitee)
    {
        lock (WaitingOnLock)
        {
            if (!Waits.ContainsKey(waiter.GetId()))
            {
                Waits[waiter.GetId()] = new List<OperationId>();
            }

            // The same pair is appended again if this is called twice for it, because lists, not
            // sets, are used.
            Waits[waiter.GetId()].Add(waitee.GetId());
            if (!WaitingOn.ContainsKey(waitee.GetId()))
            {
                WaitingOn[waitee.GetId()] = new List<OperationId>();
            }

            WaitingOn[waitee.GetId()].Add(waiter.GetId());
        }
    }

    /// <summary>
    /// Completion handler. It blocks the thread that raises completion until every operation this
    /// one was made to wait on has been unregistered, then removes its own dependency records.
    /// Example: if 7 waits on 3 and 5, the handler gathers the events of 3 and 5 and blocks until
    /// both are set. It then removes 7 from WaitingOn[3] and WaitingOn[5], and any event whose
    /// waiter list becomes empty is disposed here.
    /// </summary>
    private void Finished(object Sender, EventArgs m)
    {
        IOperation current = (IOperation)Sender;

        // Handles are gathered under the locks but waited on only after both locks are released.
        // Unregister needs both locks to set the events being waited on, so waiting while holding
        // them would stop those events from ever being set.
        List<System.Threading.WaitHandle> waitHandles = new List<System.Threading.WaitHandle>();

        lock (QueueListLock)
        {
            lock (WaitingOnLock)
            {
                // An operation with no recorded dependencies has no key here and returns at once
                // below.
                if (Waits.ContainsKey(current.GetId()))
                {
                    // If the list is present but empty, only the key is removed and no waiting
                    // happens.
                    if (Waits[current.GetId()].Count > 0)
                    {
                        foreach (OperationId id in this.Waits[current.GetId()])
                        {
                            // The waitee's entry is still in the collection at this point.
                            // Unregister keeps an entry while its WaitingOn list is non-empty, and
                            // this operation's id stays in that list until the cleanup below
                            // removes it.
                            waitHandles.Add(wait_handles[id].Completed);
                        }
                    }
                    else
                    {
                        Waits.Remove(current.GetId());
                    }
                }
            }
        }

        // No earlier conflicting operation, so completion carries on without blocking.
        if (waitHandles.Count == 0)
        {
            return;
        }

        // Logs the operation id and how many events it is about to wait for.
        Log.InfoFormat4(StringTable.Text251(), current.GetId(), waitHandles.Count);

        // Passes -1 as the timeout argument, and the cleanup below runs only after the helper
        // returns. The events are manual-reset, so one set by an Unregister that ran before this
        // point is still signalled here and does not hold the wait.
        WaitHandleHelper.WaitAllHandles(waitHandles, -1);

        // Both locks are taken again in the usual order, because the maps may have changed while
        // this thread was waiting.
        lock (QueueListLock)
        {
            lock (WaitingOnLock)
            {
                // Walks this operation's Waits list and removes the operation from each waitee's
                // waiter list.
                foreach (OperationId id in this.Waits[current.GetId()])
                {
                    this.WaitingOn[id].Remove(current.GetId());
                    // Every event waited on was set, and only Unregister sets them, so the waitee
                    // is already gone from the registered list. If it has no waiters left, nothing
                    // else will free its entry, so the entry is removed and its event closed here.
                    if (this.WaitingOn[id].Count == 0)
                    {
                        WaitHandleEntry handle = this.wait_handles[id];
                        this.wait_handles.Remove(id);
                        handle.Dispose();
                    }
                }

                this.Waits.Remove(current.GetId());
            }
        }
    }

    /// <summary>
    /// Removes the operation from the registered list and sets its event, which releases any
    /// Finished handler blocked on it. If no later operation is waiting on it, its WaitingOn key
    /// and its event are dropped immediately. Otherwise the entry stays until the last waiter's
    /// Finished disposes it. Example: if 7 still waits on 3, unregistering 3 sets 3's event but
    /// keeps the entry, because Finished for 7 may still be collecting or waiting on that event.
    /// </summary>
    public void Unregister(IOperation operation)
    {
        lock (QueueListLock)
        {
            // Once removed, the operation is no longer a candidate for later registrations to wait
            // on.
            ExecutingOperation.Remove(operation.GetId());
            lock (WaitingOnLock)
            {
                // The entry can be missing, for example when the operation was only ever
                // registered while retrying, since that path creates no entry.
                if (wait_handles.Contains(operation.GetId()))
                {
                    // A manual-reset event stays signalled after Set, so waiters that reach their
                    // wait later still pass.
                    wait_handles[operation.GetId()].Completed.Set();
                }

                // True when no waiter was ever recorded for this operation, or when every waiter
                // has already finished and removed itself.
                if (!this.WaitingOn.ContainsKey(operation.GetId()) || this.WaitingOn[operation.GetId()].Count == 0)
                {
                    WaitingOn.Remove(operation.GetId());
                    if (wait_handles.Contains(operation.GetId()))
                    {
                        WaitHandleEntry handle = this.wait_handles[operation.GetId()];
                        this.wait_handles.Remove(operation.GetId());
                        handle.Dispose();
                    }
                }

                // With or without waiters, the cache database is told the operation is gone.
                // CancelAll turns this off. This line assumes that the operation is an
                // OperationBase and that its file system is a CloudFileSystem; any other type
                // makes the cast throw.
                if (this.NotificationsEnabled)
                {
                    ((CloudFileSystem)((OperationBase)operation).GetParameters().GetOptions()).GetCacheDatabase().RemoveOperation(operation);
                }
            }
        }
    }

    /// <summary>
    /// Disables cache database notifications first, then asks every registered operation to cancel,
    /// starting from the newest id. Cancelling an operation may lead to Unregister removing it from
    /// the list during the loop. The operations are copied under the lock first, so those removals
    /// do not affect the entries still to be visited.
    /// </summary>
    public void CancelAll()
    {
        // The flag is written before the copy and the cancels, so any Unregister those cancels
        // lead to skips the cache database call.
        this.NotificationsEnabled = false;     //Stop notifications to the cache database
        IOperation[] ops;
        // The lock is held only while copying. The copy comes out in ascending id order because
        // the list is sorted, and the cancel calls run after the lock is released.
        lock (QueueListLock)
        {
            ops = new IOperation[this.ExecutingOperation.Count];
            this.ExecutingOperation.Values.CopyTo(ops, 0);
        }

        //Attempt to Cancel all operations
        for (int i = ops.Length - 1; i >= 0; i--)
        {
            IOperation op = ops[i];
            // Whether cancelling leads to Unregister, and on which thread, depends on the
            // operation.
            op.Cancel();
        }
    }
    #endregion

    /// <summary>
    /// Decides whether newOp, the later operation, must wait for original. The first type test on
    /// newOp that matches picks the branch, and inside it the first matching test on original
    /// decides. For an operation that is several of these types at once, only the earliest-listed
    /// test counts, so reordering the tests changes results. Each side's title is its first path. A
    /// second path comes from GetLabel for an IDescribedOperation and from GetPath for an
    /// IFileOperation.
    /// </summary>
    private bool OperationsConflict(IOperation newOp, IOperation original)
    {
        string newOpOriginalPath,
               oldOpOriginalPath,
               newOpDestPath,
               oldOpDestPath;

        // The title is read from both operations; the label or path is read only in the branches
        // that need it.
        newOpOriginalPath = newOp.GetTitle();

        oldOpOriginalPath = original.GetTitle();

        // IProgressOperation is tested first, so an operation that is also one of the concrete
        // types below is handled here. Against deletes and described operations the test is
        // IsChildPath with the new title as the first argument. Against a folder creation it is an
        // exact path match.
        if (newOp is IProgressOperation)
        {
            if (original is FolderCreateOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is FileDeleteOperation)
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is DeleteOperation)
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                // ComparePaths returns a CacheRecordState. Here any of the five listed members,
                // for either the old title or the old path, counts as a conflict. Any other value
                // moves on to the next comparison.
                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                            case CacheRecordState.Deleted:
                            case CacheRecordState.Archived:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            // An original matching none of the tests above conflicts only if it is an upload and
            // passes IsChildPath against its title; anything else gives false.
            return (original is UploadOperation) && PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath);
        }

        // For a new folder creation the ComparePaths checks accept only Pending, Stale or Synced,
        // and against a FileDeleteOperation only Pending.
        if (newOp is FolderCreateOperation)
        {
            if (original is FolderCreateOperation)
            {
                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        return false;
                }
            }

            if (original is FileDeleteOperation)
            {
                return PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase) == CacheRecordState.Pending;
            }

            if (original is DeleteOperation)
            {
                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        return false;
                }
            }

            // This returns before the described and file checks. An INotifyingOperation original
            // therefore never holds back a folder creation, even if it also implements those
            // interfaces.
            if (original is INotifyingOperation)
            {
                return false;
            }

            // A described original conflicts if either its title or its label is exactly the new
            // folder's title.
            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            return (original is UploadOperation) && PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
        }

        // A new FileDeleteOperation waits for a download of the same title. It also waits for a
        // described operation whose title or label matches, for a file operation under the two
        // ComparePaths checks, and for an upload of the same title.
        if (newOp is FileDeleteOperation)
        {
            if (original is DownloadOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            return (original is UploadOperation) && PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
        }

        // A new DeleteOperation uses IsChildPath against deletes, downloads and described
        // operations. Against a file operation, only Deleted or Archived counts for the old title,
        // but all five listed members count for the old path.
        if (newOp is DeleteOperation)
        {
            if (original is FolderCreateOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if ((original is FileDeleteOperation) || (original is DeleteOperation))
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is DownloadOperation)
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                            case CacheRecordState.Deleted:
                            case CacheRecordState.Archived:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            // There is no upload fallback in this branch: any original not matched above gives
            // false.
            return false;
        }

        // A new INotifyingOperation waits only on folder creations at the same path and on file
        // operations. Every other original gives false.
        if (newOp is INotifyingOperation)
        {
            if (original is FolderCreateOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            return false;
        }

        // A new DownloadOperation checks a described original against its label only, not its
        // title. It checks a file original with IsParentPath against that original's path.
        if (newOp is DownloadOperation)
        {
            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();
                return PathRelationHelper.IsParentPath(newOpOriginalPath, oldOpDestPath);
            }

            return (original is UploadOperation) && PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
        }

        // For a new IDescribedOperation, its label is the second path, and most checks compare
        // that label with the original's title.
        if (newOp is IDescribedOperation)
        {
            newOpDestPath = ((IDescribedOperation)newOp).GetLabel();

            if (original is FolderCreateOperation)
            {
                return PathRelationHelper.IsParentPath(newOpDestPath, oldOpOriginalPath);
            }

            if (original is FileDeleteOperation)
            {
                return PathRelationHelper.IsSamePath(newOpDestPath, oldOpOriginalPath);
            }

            if (original is DeleteOperation)
            {
                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        return false;
                }
            }

            if (original is DownloadOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpDestPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();

                // Three exact matches are tried in turn: new title against old label, new label
                // against old title, then new label against old label. Any match is a conflict.
                if (PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath))
                {
                    return true;
                }

                if (PathRelationHelper.IsSamePath(newOpDestPath, oldOpOriginalPath))
                {
                    return true;
                }

                return PathRelationHelper.IsSamePath(newOpDestPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();
                // The third comparison below, new label against old path, accepts only Stale and
                // Synced. That is narrower than the first two comparisons, which also accept
                // Pending.
                string newOpFilePath = newOpDestPath;

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpFilePath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                switch (PathRelationHelper.ComparePaths(newOpFilePath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    case CacheRecordState.Stale:
                                    case CacheRecordState.Synced:
                                        return true;
                                    default:
                                        return false;
                                }
                        }
                }
            }

            // Uploads conflict when their title equals either the new operation's title or its
            // label.
            return (original is UploadOperation) && (PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpDestPath, oldOpOriginalPath));
        }

        // A new IFileOperation has both a title and a path, giving up to four pairings with the
        // original's two paths. Which CacheRecordState members count as a conflict differs from
        // pairing to pairing.
        if (newOp is IFileOperation)
        {
            newOpDestPath = ((IFileOperation)newOp).GetPath();

            if (original is FolderCreateOperation)
            {
                if (PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath))
                {
                    return true;
                }

                // Without a title match, only a Stale result for the new path against the folder's
                // title counts as a conflict.
                return PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase) == CacheRecordState.Stale;
            }

            if (original is FileDeleteOperation)
            {
                // A title match under IsChildPath wins before the path is compared at all.
                if (PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath))
                {
                    return true;
                }

                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        return false;
                }
            }

            if (original is DeleteOperation)
            {
                if (PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath))
                {
                    return true;
                }

                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        return false;
                }
            }

            // As in the folder branch, this returns before the described and file checks, so such
            // an original never holds back a new file operation.
            if (original is INotifyingOperation)
            {
                return false;
            }

            if (original is DownloadOperation)
            {
                if (PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath))
                {
                    return true;
                }

                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        return false;
                }
            }

            // Four ComparePaths pairings are tried in order: title with title, title with label,
            // path with title, path with label. Each pairing accepts its own set of members, and
            // the first pairing that accepts returns true.
            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Deleted:
                            case CacheRecordState.Archived:
                                return true;
                            default:
                                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    case CacheRecordState.Pending:
                                    case CacheRecordState.Deleted:
                                    case CacheRecordState.Archived:
                                        return true;
                                    default:
                                        switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            case CacheRecordState.Deleted:
                                            case CacheRecordState.Archived:
                                                return true;
                                            default:
                                                return false;
                                        }
                                }
                        }
                }
            }

            // Against another file operation, every pairing accepts all five listed members except
            // title with title, which accepts only Deleted and Archived.
            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Deleted:
                    case CacheRecordState.Archived:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                            case CacheRecordState.Deleted:
                            case CacheRecordState.Archived:
                                return true;
                            default:
                                switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    case CacheRecordState.Pending:
                                    case CacheRecordState.Stale:
                                    case CacheRecordState.Synced:
                                    case CacheRecordState.Deleted:
                                    case CacheRecordState.Archived:
                                        return true;
                                    default:
                                        switch (PathRelationHelper.ComparePaths(newOpDestPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            case CacheRecordState.Pending:
                                            case CacheRecordState.Stale:
                                            case CacheRecordState.Synced:
                                            case CacheRecordState.Deleted:
                                            case CacheRecordState.Archived:
                                                return true;
                                            default:
                                                return false;
                                        }
                                }
                        }
                }
            }

            // Either of the new operation's paths, tested with IsChildPath against the upload's
            // title, is a conflict.
            if (original is UploadOperation)
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsChildPath(newOpDestPath, oldOpOriginalPath);
            }

            // Same test as for uploads, applied to originals that are only IOperationCompletable.
            if (original is IOperationCompletable)
            {
                return PathRelationHelper.IsChildPath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsChildPath(newOpDestPath, oldOpOriginalPath);
            }

            return false;
        }

        // A new UploadOperation accepts only Stale against a folder creation and only Pending or
        // Stale against a DeleteOperation. Against file and described operations it uses the same
        // title and path checks as the folder branch.
        if (newOp is UploadOperation)
        {
            if (original is FolderCreateOperation)
            {
                return PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase) == CacheRecordState.Stale;
            }

            if (original is FileDeleteOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is DeleteOperation)
            {
                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                        return true;
                    default:
                        return false;
                }
            }

            if (original is DownloadOperation)
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            // Only reached when original matches none of the types above; another upload conflicts
            // on an exact title match.
            return (original is UploadOperation) && PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
        }

        // A new IOperationCompletable compares only its title. It needs an exact match with folder
        // creations, deletes and uploads, and the usual Pending, Stale or Synced results against a
        // file operation.
        if (newOp is IOperationCompletable)
        {
            if ((original is FolderCreateOperation) || (original is FileDeleteOperation) || (original is DeleteOperation) || (original is UploadOperation))
            {
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath);
            }

            if (original is IDescribedOperation)
            {
                oldOpDestPath = ((IDescribedOperation)original).GetLabel();
                return PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpOriginalPath) || PathRelationHelper.IsSamePath(newOpOriginalPath, oldOpDestPath);
            }

            if (original is IFileOperation)
            {
                oldOpDestPath = ((IFileOperation)original).GetPath();

                switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpOriginalPath, StringComparison.OrdinalIgnoreCase))
                {
                    case CacheRecordState.Pending:
                    case CacheRecordState.Stale:
                    case CacheRecordState.Synced:
                        return true;
                    default:
                        switch (PathRelationHelper.ComparePaths(newOpOriginalPath, oldOpDestPath, StringComparison.OrdinalIgnoreCase))
                        {
                            case CacheRecordState.Pending:
                            case CacheRecordState.Stale:
                            case CacheRecordState.Synced:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            return false;
        }

        // Operations of none of these types never conflict, so Register records no waits for them.
        return false;
    }

    #region Operation Collection

    /// <summary>
    /// Keys each entry by the operation id it stores, so Contains, the indexer and Remove all take
    /// an OperationId. The indexer throws KeyNotFoundException for an id that has no entry.
    /// </summary>
    private class WaitHandleEntryCollection : KeyedCollection<OperationId, WaitHandleEntry>
    {
        #region KeyedCollection<OperationId,WaitHandleEntry> Members

        protected override OperationId GetKeyForItem(WaitHandleEntry item)
        {
            return item.Id;
        }

        #endregion

    }

    /// <summary>
    /// Pairs an operation id with a manual-reset event that starts unsignalled. Unregister sets the
    /// event, and it stays set until the entry is disposed.
    /// </summary>
    private class WaitHandleEntry : IDisposable
    {
        public OperationId Id;
        public ManualResetEvent Completed;

        public WaitHandleEntry(IOperation operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(StringTable.Text252());
            }

            // Only the id is kept, not a reference to the operation.
            Id = operation.GetId();
            this.Completed = new ManualResetEvent(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Closes the event. Both callers remove the entry from the collection before disposing it.
        /// </summary>
        public void Dispose()
        {
            this.Completed.Close();
        }

        #endregion
    }

    #endregion
}
