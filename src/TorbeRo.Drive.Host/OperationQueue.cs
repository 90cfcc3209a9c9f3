/*
 * Keeps a process-wide list of OperationItem wrappers for command-queue items, so their progress
 * can be listed, cancelled or retried. RegisterHandler subscribes to queue creation. Each new
 * queue gets its byte, status, progress and item-added events wired here, and the items it already
 * holds are added. Only restore and BackupNow types are stored, in a collection keyed by the
 * ICommandQueueItem and guarded by syncOperations. Progress events refresh the snapshots. An
 * error, stop or cancel starts a delayed removal through OperationItem.Completed, and a queue
 * status change removes all of that queue's items at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TorbeRo.Client.Command.CommandQueue;
using TorbeRo.Drive.Remote;

internal partial class OperationQueue
{
	private static OperationQueue instance;

	public static OperationQueue Instance => instance ?? (instance = new OperationQueue());

	/// <summary>
	/// Copies the entries into a fresh list under the lock and skips cancelled work. The
	/// OperationInfo objects themselves are shared, so they keep changing after the list is
	/// returned.
	/// </summary>
	public List<OperationInfo> GetOperations
	{
		get
		{
			List<OperationInfo> infos = new List<OperationInfo>();

			lock (this.syncOperations)
			{
				foreach (OperationItem operation in this.operations)
				{
					if (!operation.Operation.WorkItem.Cancelled)
						infos.Add(operation.Info());
				}
			}

			return infos;
		}
	}


	private readonly object syncOperations = new object();
	private readonly OperationCollection operations = new OperationCollection();
	/// <summary>
	/// Cleanup, Verification and Unknown operations get wrapped but are never stored.
	/// </summary>
	private List<OperationType> allowedOperation = new List<OperationType> { OperationType.RestoreDir, OperationType.RestoreFile, OperationType.RestoreVersionInfo, OperationType.BackupNow };

	public void RegisterHandler()
	{
		CommandQueueCollection.Instance.Add(new CommandQueueCreatedEventHandler(this.OnCommandQueueCollectionStatusChanged));
	}

	/// <summary>
	/// Returns the wrapper even when its type is filtered out, so callers still get a current
	/// snapshot for that item. KeyedCollection.Add throws on a duplicate key, which is why the
	/// event handlers check Contains before calling this.
	/// </summary>
	private OperationItem AddOperation(ICommandQueueItem commandItem)
	{
		if (commandItem is null)
		{
			AppLog.WriteWarn((object)Messages.OperationInfoCollectorHandleQueueNull);

			return null;
		}

		OperationItem operation = new OperationItem();
		operation.Operation = commandItem;

		if (this.allowedOperation.Contains(operation.Info().CommandType))
		{
			lock (this.syncOperations)
			{
				this.operations.Add(operation);
			}
		}

		AppLog.WriteDebug((object)(Messages.OperationInfoCollectorAddOperation + this.operations.Count));

		return operation;
	}

	private void RemoveQueueItem(List<ICommandQueueItem> commandItems)
	{
		if (this.operations.Count == 0 || commandItems?.Count == 0)
			return;

		lock (this.syncOperations)
		{
			try
			{
				// Remove by key returns false for items that were never tracked, so filtered-out
				// items pass through without effect.
				foreach (ICommandQueueItem commandItem in commandItems)
					this.operations.Remove(commandItem);
			}
			catch (Exception ex)
			{
				AppLog.WriteError((object)Messages.OperationInfoCollectorRemoveItemFail, ex);
			}
		}
		AppLog.WriteDebug((object)(Messages.OperationInfoCollectorRemoveOperation + this.operations.Count));
	}

	private void OnCommandQueueCollectionStatusChanged(object sender, CommandQueueItemFrameworkStatusEventArgs e)
	{
		e.Queue.BytesChanged += new EventHandler<OperationProgressEventArgs>(this.OnOperationProgressChanged);
		e.Queue.ItemStatusChange += new EventHandler(this.OnQueueStatusChange);
		e.Queue.ItemProgressChanged += new CommandQueueItemEventHandler(this.OnCommandQueueCollectionProgressChanged);
		e.Queue.ItemAdded += new CommandQueueItemEventHandler(this.OnCommandQueueItemAdded);


		// ItemAdded does not fire for items already in the queue before the handlers were
		// attached, so they are added here.
		foreach (ICommandQueueItem commandItem in e.Queue.ToList())
		{
			this.AddOperation(commandItem);
		}
	}


	private void OnOperationProgressChanged(object sender, OperationProgressEventArgs e)
	{
		if (!(sender is CommandQueueItemFramework commandItem))
			return;

		lock (this.syncOperations)
		{
			// ToList gives a snapshot of the queue. Only items already tracked are refreshed;
			// untracked ones are not added here.
			foreach (ICommandQueueItem item in commandItem.ToList())
				if (this.operations.Contains(item))
					this.operations[item].UpdateInfo();
		}
	}


	private void OnQueueStatusChange(object sender, EventArgs e)
	{
		if (!(sender is CommandQueueItemFramework commandItem))
			return;

		// Any status change of a queue drops every item it currently holds from the list.
		this.RemoveQueueItem(commandItem.ToList());
	}

	private void OnCommandQueueCollectionProgressChanged(object sender, CommandQueueItemEventArgs e)
	{
		try
		{
			if (e == null)
				return;

			if (e.CommandItem == null)
				return;

			OperationItem operation = null;

			lock (this.syncOperations)
			{
				if (this.operations.Contains(e.CommandItem))
					operation = this.operations[e.CommandItem];
			}

			if (operation is null)
				operation = this.AddOperation(e.CommandItem);
			else
				operation.UpdateInfo();

			// operation can't be null here, because AddOperation only returns null for a null item
			// and that case returned above. The entry stays listed until the timer started by
			// StartTimeout fires and OnOperationStatusChange removes it.
			if (e.CommandItem.Status == QueueItemStatus.Error ||
			    e.CommandItem.Status == QueueItemStatus.Stop ||
			    e.CommandItem.WorkItem.Cancelled)
			{
				// subscribe the operation to its Completed event
				operation.Completed += new EventHandler(this.OnOperationStatusChange);

				operation.StartTimeout();

				AppLog.WriteDebug(Messages.OperationInfoCollectorRemoved, e.CommandItem.Status, e.CommandItem.GetPercent());
			}
		}
		catch (Exception ex)
		{
			AppLog.WriteError((object)Messages.OperationInfoCollectorCollectionStatusError, ex);
		}
	}

	private void OnOperationStatusChange(object sender, EventArgs e)
	{
		lock (this.syncOperations)
		{
			this.operations.Remove((OperationItem)sender);
		}

		AppLog.WriteDebug((object)(Messages.OperationInfoCollectorRemoveOperation2 + this.operations.Count));
	}

	private void OnCommandQueueItemAdded(object sender, CommandQueueItemEventArgs e)
	{
		try
		{
			if (e == null)
				return;

			OperationItem operation = null;

			lock (this.syncOperations)
			{
				if (this.operations.Contains(e.CommandItem))
					operation = this.operations[e.CommandItem];
			}

			if (operation is null)
				this.AddOperation(e.CommandItem);
			else
				operation.UpdateInfo();
		}
		catch (Exception ex)
		{
			AppLog.WriteError((object)Messages.OperationInfoCollectorCollectionStatusError2, ex);
		}
	}

	/// <summary>
	/// Only the first item with a matching work key is handled. Its work item goes to
	/// UserCommandWork on a new thread, which runs outside this lock.
	/// </summary>
	public void CancelOperation(OperationInfo command)
	{
		if (command == null)
			return;

		lock (this.syncOperations)
		{
			foreach (OperationItem operation in this.operations)
			{
				try
				{
					if (command.Key == operation.Operation.WorkItem.GetWorkKey())
					{
						System.Threading.Thread th = new System.Threading.Thread(UserCommandWork);
						th.Start(operation.Operation.WorkItem);

						this.operations.Remove(operation.Operation);

						// Returning right after Remove is required, because the collection was
						// changed inside its own foreach and continuing the enumeration would
						// throw.
						return;
					}
				}
				catch (Exception ex)
				{
					AppLog.WriteError((object)string.Format(Messages.OperationInfoCollectorCancelCommandTypeError, command.CommandType, command.Source), ex);
				}
			}
		}

	}

	public void ResumeOperation(OperationInfo command)
	{
		if (command == null)
			return;

		lock (this.syncOperations)
		{
			foreach (OperationItem operation in this.operations)
			{
				try
				{
					if (command.Key == operation.Operation.WorkItem.GetWorkKey())
					{
						// BackupAction work is not retried, only logged. Any other work has its
						// exception cleared and Invoke run again on a new thread.
						if (operation.Operation.WorkItem is BackupAction)
						{
							AppLog.WriteError(Messages.OperationInfoCollectorCancelCommandTypeError2, command.Error);
						}
						else
						{
							// clear error and try retry

							operation.Operation.WorkItem.SetException((Exception)null);

							System.Threading.Thread thread = new System.Threading.Thread(RetryCommandWork);
							thread.Start(operation.Operation);
						}

						return;

					}
				}
				catch (Exception ex)
				{
					AppLog.WriteError((object)string.Format(Messages.OperationInfoCollectorCancelCommandTypeError, command.CommandType, command.Source), ex);
				}
			}
		}
	}

	private static void RetryCommandWork(object operation)
	{
		((ICommandQueueItem)operation).Invoke();
	}

	/// <summary>
	/// The key is read from Operation, so an OperationItem must have Operation set before it is
	/// added.
	/// </summary>
	private class OperationCollection : KeyedCollection<ICommandQueueItem, OperationItem>
	{
		protected override ICommandQueueItem GetKeyForItem(OperationItem item)
		{
			return item.Operation;
		}
	}
}
