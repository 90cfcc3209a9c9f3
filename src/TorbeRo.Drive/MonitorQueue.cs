/*
 * A blocking first-in, first-out queue built on Monitor. Every method takes the single lock, and
 * waiting consumers sleep in Monitor.Wait until a pulse. Enqueue2 pulses when the queue goes from
 * empty to one item. Complete pulses so waiters can see completion, Dispose clears the items and
 * pulses, and Dequeue pulses after each removal.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using App.Strings;

public class MonitorQueue<T> : BlockingQueueBase<T>
{
    private bool completed;
    private bool disposed;
    private Queue<T> queue = new Queue<T>();
    private object syncRoot = new object();

    public override void Enqueue2(T item)
    {
        lock (syncRoot)
        {
            this.ThrowIfCompleted();
            queue.Enqueue(item);
            // Waiters sleep only while the queue is empty, so a pulse is needed only when the
            // count goes from zero to one.
            if (queue.Count == 1)
            {
                Monitor.PulseAll(syncRoot);
            }
        }
    }

    public override T Dequeue(int timeout)
    {
        T item;
        lock (syncRoot)
        {
            // The loop rechecks after each wake. Completion ends the wait only once the queue is
            // empty, so items queued before Complete are still delivered. An expired timeout
            // raises TimeoutException.
            while (queue.Count == 0)
            {
                this.ThrowIfCompleted();
                if (!Monitor.Wait(syncRoot, timeout) && queue.Count == 0)
                {
                    this.ThrowIfCompleted();
                    throw new TimeoutException(StringTable.Text364());
                }
            }
            this.ThrowIfDisposed();
            item = queue.Dequeue();
            Monitor.PulseAll(syncRoot);
        }
        return item;
    }

    /// <summary>
    /// Completion is checked before disposal, so a queue that is both completed and disposed
    /// reports QueueCompletedException. The same check makes Enqueue2 throw after Complete.
    /// </summary>
    private void ThrowIfCompleted()
    {
        if (completed)
        {
            throw new QueueCompletedException(StringTable.Text366());
        }
        this.ThrowIfDisposed();
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.Text362());
        }
    }

    public override void Complete()
    {
        lock (syncRoot)
        {
            this.ThrowIfDisposed();
            completed = true;
            Monitor.PulseAll(syncRoot);
        }
    }

    public override void Dispose()
    {
        if (!disposed)
        {
            // The flag is set before taking the lock. A woken waiter then finds the queue empty
            // and throws QueueCompletedException if the queue was completed, or
            // ObjectDisposedException otherwise.
            disposed = true;
            lock (syncRoot)
            {
                queue.Clear();
                Monitor.PulseAll(syncRoot);
            }
        }
    }

    public MonitorQueue()
    {
    }
}
