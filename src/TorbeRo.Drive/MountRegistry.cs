using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs the drives' remote operations. Each run is registered with the OperationScheduler, which makes
/// an operation wait at its start for the earlier ones it conflicts with; it is unregistered when done.
/// </summary>
internal class MountRegistry : IOperationHandler
{
  private const int RetryAttempts = 3;
  private const int RetryDelay = 1000;
  private static readonly MountRegistry instance = new MountRegistry();
  private readonly OperationScheduler scheduler;
  private readonly List<DriveFile> drives = new List<DriveFile>();
  private EventHandler<EventArgs> suspended;

  private MountRegistry()
  {
    this.scheduler = new OperationScheduler(this);
  }

  public static MountRegistry GetMounter()
  {
    return instance;
  }

  public void AddMounting(DriveFile drive)
  {
    lock (this.drives)
    {
      if (!this.drives.Contains(drive))
      {
        this.drives.Add(drive);
      }
    }
  }

  /// <summary>Removes a drive; when the last one goes, the operations still queued are suspended.</summary>
  public void RemoveMounting(DriveFile drive)
  {
    bool last;
    lock (this.drives)
    {
      this.drives.Remove(drive);
      last = this.drives.Count == 0;
    }
    if (last)
    {
      this.suspended?.Invoke(this, EventArgs.Empty);
    }
  }

  /// <summary>Subscribes to the suspension of queued operations.</summary>
  public void AddSuspended(EventHandler<EventArgs> handler)
  {
    this.suspended += handler;
  }

  /// <summary>
  /// Runs the operation and waits up to the timeout (milliseconds, -1 for none). True when it finished
  /// without error in time; on timeout it is cancelled.
  /// </summary>
  public bool RunAndWait(IOperation operation, int timeout, CancellationHandle handle)
  {
    Exception error = null;
    var done = new ManualResetEvent(false);
    this.Start(operation, false, ex => { error = ex; done.Set(); });
    if (!done.WaitOne(timeout))
    {
      operation.Cancel();
      return false;
    }
    done.Dispose();
    return error == null && operation.GetStatus() != OperationStatus.Failed;
  }

  /// <summary>Queues the operation to run in the background.</summary>
  public void Handle(IOperation operation)
  {
    this.Start(operation, true, null);
  }

  private void Start(IOperation operation, bool background, Action<Exception> finished)
  {
    this.scheduler.Register(operation);
    PendingOperationRegistry.GetInstance().Add(operation);
    ThreadPool.QueueUserWorkItem(state => this.Run(operation, background, finished));
  }

  /// <summary>
  /// A failed background operation is tried again a few times; if it still fails, its error is recorded
  /// and it stays in the cache database for the next mount, while the operations waiting for it go on.
  /// A finished operation, or a failed one its caller is waiting for, is unregistered.
  /// </summary>
  private void Run(IOperation operation, bool background, Action<Exception> finished)
  {
    bool retry = background && !(operation is IOperationDetails);
    Exception error = null;
    for (int attempt = 1; ; attempt++)
    {
      error = null;
      try
      {
        operation.Pause();
      }
      catch (Exception ex)
      {
        error = ex;
        Log.Error2(string.Format("Operation {0} failed.", operation.GetDescription()), ex);
      }
      if (error == null || !retry || attempt >= RetryAttempts || operation.GetStatus() == OperationStatus.Failed)
      {
        break;
      }
      Thread.Sleep(RetryDelay);
      operation.Retry();
    }
    PendingOperationRegistry.GetInstance().Remove(operation);
    try
    {
      if (error == null || !background)
      {
        this.scheduler.Unregister(operation);
      }
      else
      {
        var owner = operation as OperationBase;
        if (owner != null)
        {
          ((CloudFileSystem)owner.GetParameters().GetOptions()).GetCacheDatabase().SaveOperationCache(operation, error);
        }
        this.scheduler.Release(operation);
      }
    }
    catch (Exception ex)
    {
      Log.Error2("Unregistering an operation failed.", ex);
    }
    finished?.Invoke(error);
  }
}

/// <summary>An operation submitted and not finished.</summary>
internal class PendingOperation
{
  private readonly IOperation operation;

  public PendingOperation(IOperation operation)
  {
    this.operation = operation;
  }

  public IOperation Operation
  {
    get { return this.operation; }
  }

  public long GetId()
  {
    return this.operation.GetId().Value;
  }
}

/// <summary>The operations submitted and not finished, so a cache reload does not submit them twice.</summary>
internal class PendingOperationRegistry
{
  private static readonly PendingOperationRegistry instance = new PendingOperationRegistry();
  private readonly List<PendingOperation> pending = new List<PendingOperation>();

  public static PendingOperationRegistry GetInstance()
  {
    return instance;
  }

  public void Add(IOperation operation)
  {
    lock (this.pending)
    {
      this.pending.Add(new PendingOperation(operation));
    }
  }

  public void Remove(IOperation operation)
  {
    lock (this.pending)
    {
      this.pending.RemoveAll(p => p.Operation == operation);
    }
  }

  public PendingOperation[] GetPending()
  {
    lock (this.pending)
    {
      return this.pending.ToArray();
    }
  }
}
