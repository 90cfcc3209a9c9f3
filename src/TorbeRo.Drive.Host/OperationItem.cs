/*
 * Wraps one command-queue item and keeps an OperationInfo snapshot of it for display. Assigning
 * Operation sets the snapshot's command type and key, then calls UpdateInfo, which copies the live
 * source, destination, error, position, percent and status. Later UpdateInfo calls refresh those
 * values in the same OperationInfo object that Info hands out. StartTimeout arms a one-shot timer
 * whose callback raises Completed, so the owner can drop the item after a delay.
 */
using System;
using TorbeRo.Drive.Remote;

public class OperationItem
{
	private ICommandQueueItem commandItem;
	private System.Threading.Timer removeTimer;

	public event EventHandler Completed;

	public ICommandQueueItem Operation
	{
		get => this.commandItem;
		set
		{
			this.commandItem = value;

			// The tests run in order and the first match wins, so a work item that passes several
			// of these type checks gets the earliest one's OperationType.
			if (this.commandItem.WorkItem is Cleanup)
				this.operationInfo.CommandType = OperationType.Cleanup;
			else if (this.commandItem.WorkItem is Verification)
				this.operationInfo.CommandType = OperationType.Verification;
			else if (this.commandItem.WorkItem is Backup)
				this.operationInfo.CommandType = OperationType.BackupNow;
			else if (this.commandItem.WorkItem is RestoreDir)
				this.operationInfo.CommandType = OperationType.RestoreDir;
			else if (this.commandItem.WorkItem is RestoreFile)
				this.operationInfo.CommandType = OperationType.RestoreFile;
			else if (this.commandItem.WorkItem is RestoreVersion)
				this.operationInfo.CommandType = OperationType.RestoreVersionInfo;
			else if (this.commandItem.WorkItem is Restore)
				this.operationInfo.CommandType = OperationType.RestoreVersionInfo;
			else if (this.commandItem.WorkItem is BackupAction)
				this.operationInfo.CommandType = ((BackupAction) this.commandItem.WorkItem).OperationType;
			else
				this.operationInfo.CommandType = OperationType.Unknown;

			operationInfo.Key = this.commandItem.WorkItem.GetWorkKey();

			this.UpdateInfo();
		}
	}

	private OperationInfo operationInfo = new OperationInfo();

	public OperationInfo Info()
	{
		return this.operationInfo;
	}

	/// <summary>
	/// Operation must be set first. Source and Status fall back to an empty string and Idle when
	/// the work item isn't a BackupActionWithStatus, and a Restore that isn't one also gets an
	/// empty Destination.
	/// </summary>
	public void UpdateInfo()
	{
		BackupActionWithStatus backupAction = this.commandItem.WorkItem as BackupActionWithStatus;

		this.operationInfo.Source = backupAction == null ? string.Empty : backupAction.BSSettings.ID + Messages.Slash + backupAction.Name;

		if (this.commandItem.WorkItem is Restore)
			this.operationInfo.Destination = backupAction == null ? string.Empty : backupAction.BSSettings.ID + Messages.Slash + ((Restore)backupAction).RestoreToPath;
		else
			this.operationInfo.Destination = this.commandItem.WorkItem.GetDestination();

		this.operationInfo.Error = this.commandItem.WorkItem.GetException() == null ? string.Empty : this.commandItem.WorkItem.GetException().Message;
		this.operationInfo.Size = this.commandItem.WorkItem.GetCurrentPosition();
		this.operationInfo.Percent = this.commandItem.GetPercent();
		this.operationInfo.Status = backupAction == null ? OperationStatus.Idle : backupAction.Status;
	}

	public void StartTimeout()
	{
		// Only the first call arms the timer, because the field is never reset to null. A due time
		// of 30000 ms with a period of -1 fires the callback exactly once.
		if (this.removeTimer != null)
			return;

		this.removeTimer = new System.Threading.Timer(EndRemove, null, 30000, -1);
	}

	/// <summary>
	/// Runs on a thread-pool thread and disposes the timer before raising Completed.
	/// </summary>
	private void EndRemove(object state)
	{
		this.removeTimer.Dispose();

		if (this.Completed == null)
			return;

		this.Completed(this, EventArgs.Empty);
	}
}
