/*
 * Turns a blocking queue into a consuming enumeration: each MoveNext dequeues one item with the
 * stored timeout, and QueueCompletedException ends the sequence. Other exceptions, such as
 * TimeoutException, pass to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class QueueEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
{
    private int timeout;
    private bool finished;
    private T current;
    private BlockingQueueBase<T> queue;

    public QueueEnumerator(BlockingQueueBase<T> queue, int timeout = -1)
    {
        this.timeout = timeout;
        this.queue = queue;
    }

    public T Current
    {
        get
        {
            return current;
        }
    }

    public void Dispose()
    {
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public bool MoveNext()
    {
        if (finished)
        {
            return false;
        }
        try
        {
            current = queue.Dequeue(timeout);
            return true;
        }
        catch (QueueCompletedException)
        {
            // Once finished, the enumerator returns false without calling the queue again.
            finished = true;
            current = default(T);
            return false;
        }
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }
}
