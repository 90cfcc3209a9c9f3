/*
 * A blocking first-in, first-out queue that hands items from producers to consumers and signals
 * them with one auto-reset event. Enqueue2 adds an item under the lock and sets the event. Dequeue
 * waits on the event outside the lock, then takes an item under the lock. It sets the event again
 * while items remain, so one signal is passed from waiter to waiter. Complete marks the queue
 * closed and sets the event so waiters can see completion. Dispose clears the items and disposes
 * the event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using App.Strings;

[Obsolete("This class currently has some problems in implementation. Use BlockingQueueOnLocks<T> instead.")]
public class AutoResetQueue<T> : BlockingQueueBase<T>
{
    private bool completed;
    private bool disposed;
    /// <summary>
    /// Auto-reset: each Set releases at most one waiting thread, so Dequeue itself passes the
    /// signal on to the next waiter.
    /// </summary>
    private AutoResetEvent itemAvailable = new AutoResetEvent(false);
    private Queue<T> queue = new Queue<T>();
    private object syncRoot = new object();

    public override void Enqueue2(T item)
    {
        lock (syncRoot)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.Text362());
            }
            if (completed)
            {
                throw new QueueClosedException(StringTable.Text363());
            }
            queue.Enqueue(item);
            itemAvailable.Set();
        }
    }

    public override T Dequeue(int timeout)
    {
        // A timeout of -1, as Take uses, waits without limit; an expired wait throws before the
        // lock is taken.
        if (!itemAvailable.WaitOne(timeout, false))
        {
            throw new TimeoutException(StringTable.Text364());
        }
        T item;
        lock (syncRoot)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.Text362());
            }
            if (queue.Count > 0)
            {
                item = queue.Dequeue();
            }
            else
            {
                if (completed)
                {
                    // The event is set again before throwing, so the next waiter also wakes, finds
                    // the queue empty and completed, and gets QueueCompletedException in turn.
                    itemAvailable.Set();
                    throw new QueueCompletedException();
                }
                throw new InvalidOperationException(StringTable.Text365());
            }
            if (queue.Count > 0)
            {
                itemAvailable.Set();
            }
        }
        return item;
    }

    public override void Complete()
    {
        lock (syncRoot)
        {
            if (!disposed)
            {
                completed = true;
                itemAvailable.Set();
            }
        }
    }

    public override void Dispose()
    {
        if (!disposed)
        {
            lock (syncRoot)
            {
                disposed = true;
                queue.Clear();
                ((IDisposable)itemAvailable).Dispose();
            }
        }
    }

    public AutoResetQueue()
    {
    }
}
