/*
 * Defines what every blocking queue must provide: producers call Enqueue2, consumers call Dequeue
 * with a timeout, and Complete ends production. Take and enumeration both dequeue with a timeout
 * of -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class BlockingQueueBase<T> : IDisposable, IEnumerable<T>, IEnumerable
{
    public abstract void Enqueue2(T item);

    public abstract T Dequeue(int timeout);

    public abstract void Complete();

    public abstract void Dispose();

    public T Take()
    {
        return Dequeue(-1);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new QueueEnumerator<T>(this, -1);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new QueueEnumerator<T>(this, -1);
    }

    protected BlockingQueueBase()
    {
    }
}
