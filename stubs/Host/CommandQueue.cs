// Stands in for the backup product's command queue (TorbeRo.Client.Command.CommandQueue): queues of work items and their events.
using System;
using System.Collections.Generic;
using TorbeRo.Client.Command.CommandQueue;

namespace TorbeRo.Client.Command.CommandQueue
{
    public enum QueueItemStatus
    {
        Wait,
        Run,
        Stop,
        Error
    }

    public delegate void CommandQueueCreatedEventHandler(object sender, CommandQueueItemFrameworkStatusEventArgs e);

    public delegate void CommandQueueItemEventHandler(object sender, CommandQueueItemEventArgs e);

    public class CommandQueueItemFrameworkStatusEventArgs : EventArgs
    {
        public CommandQueueItemFrameworkStatusEventArgs(CommandQueueItemFramework queue)
        {
            Queue = queue;
        }

        public CommandQueueItemFramework Queue { get; private set; }
    }

    public class CommandQueueItemEventArgs : EventArgs
    {
        public CommandQueueItemEventArgs(ICommandQueueItem commandItem)
        {
            CommandItem = commandItem;
        }

        public ICommandQueueItem CommandItem { get; private set; }
    }

    public class OperationProgressEventArgs : EventArgs
    {
        public OperationProgressEventArgs(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; private set; }
    }

    /// <summary>The queues of the process; handlers added here hear of each new queue.</summary>
    public class CommandQueueCollection
    {
        private static readonly CommandQueueCollection s_instance = new CommandQueueCollection();
        private event CommandQueueCreatedEventHandler Created;

        public static CommandQueueCollection Instance
        {
            get { return s_instance; }
        }

        public void Add(CommandQueueCreatedEventHandler handler)
        {
            Created += handler;
        }

        public CommandQueueItemFramework CreateQueue()
        {
            var queue = new CommandQueueItemFramework();
            Created?.Invoke(this, new CommandQueueItemFrameworkStatusEventArgs(queue));
            return queue;
        }
    }

    /// <summary>A queue of work items; it reports added items and bytes moved (nothing here reports progress or status).</summary>
    public class CommandQueueItemFramework
    {
        private readonly List<ICommandQueueItem> items = new List<ICommandQueueItem>();

        public event EventHandler<OperationProgressEventArgs> BytesChanged;

        public event EventHandler ItemStatusChange;

        public event CommandQueueItemEventHandler ItemProgressChanged;

        public event CommandQueueItemEventHandler ItemAdded;

        public List<ICommandQueueItem> ToList()
        {
            lock (items)
            {
                return new List<ICommandQueueItem>(items);
            }
        }

        public void Add(ICommandQueueItem item)
        {
            lock (items)
            {
                items.Add(item);
            }
            ItemAdded?.Invoke(this, new CommandQueueItemEventArgs(item));
        }

        public void ReportBytes(long bytes)
        {
            BytesChanged?.Invoke(this, new OperationProgressEventArgs(bytes));
        }
    }
}

/// <summary>An entry of a command queue: its work item, status and progress.</summary>
public interface ICommandQueueItem
{
    CommandQueueWorkItem WorkItem { get; }

    QueueItemStatus Status { get; }

    int GetPercent();

    void Invoke();
}

/// <summary>The work a queue entry does; the backup product's actions derive from it.</summary>
public class CommandQueueWorkItem
{
    private readonly string key = Guid.NewGuid().ToString();
    private Exception exception;

    public bool Cancelled { get; private set; }

    public string Destination { get; set; }

    public long CurrentPosition { get; set; }

    public string GetWorkKey()
    {
        return key;
    }

    public string GetDestination()
    {
        return Destination;
    }

    public long GetCurrentPosition()
    {
        return CurrentPosition;
    }

    public Exception GetException()
    {
        return exception;
    }

    public void SetException(Exception value)
    {
        exception = value;
    }

    public void Cancel()
    {
        Cancelled = true;
    }

    /// <summary>The work itself; the backup product's actions supply it.</summary>
    public virtual void Run()
    {
    }
}

/// <summary>A queue entry that runs its work item when invoked.</summary>
public class CommandQueueItem : ICommandQueueItem
{
    public CommandQueueItem(CommandQueueWorkItem workItem)
    {
        WorkItem = workItem;
    }

    public CommandQueueWorkItem WorkItem { get; private set; }

    public QueueItemStatus Status { get; set; }

    public int Percent { get; set; }

    public int GetPercent()
    {
        return Percent;
    }

    public void Invoke()
    {
        Status = QueueItemStatus.Run;
        try
        {
            WorkItem.Run();
            Percent = 100;
            Status = QueueItemStatus.Stop;
        }
        catch (Exception ex)
        {
            WorkItem.SetException(ex);
            Status = QueueItemStatus.Error;
        }
    }
}
