/*
 * Uploads a local source to a remote file and tracks the multipart upload id. The constructor
 * requires the request's local source, passes GetMaxSize to fF, caches the source size and applies
 * the drive's upload rules. OperationRun opens the remote file with DI, subscribes to its upload
 * id changes, streams the local data into Ep with its modified date, and then calls Refresh on the
 * source. Each upload id change is written back to the request and re-raised to this operation's
 * own subscribers.
 */
using System;
using System.IO;
using System.Threading;
using App.Strings;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Command;
using TorbeRo.Drive.Providers;

/// <summary>
/// Uploads a local file to a remote path and reports multipart upload id changes through IMultipartUpload.
/// </summary>
internal class PutFileOperation : OperationBase, UploadOperation, IOperation, IMultipartUpload, IMultipartUploadData
{
	/// <summary>
	/// Size of current file in bytes
	/// </summary>
	private long fileSize;

	private EventHandler<UploadIdEventArgs> uploadIdChanged;

	/// <summary>
	/// These three fields only hold what the IMultipartUploadData setters store; this class never
	/// reads or changes them itself.
	/// </summary>
	private bool flag;

	private byte[] firstData;

	private byte[] secondData;

	public PutFileOperation(DriveFile drive, StateResult parameters)
		: base(drive, parameters)
	{
		// This SetInitialState is the new method that returns the request cast to StateResult, not
		// the base method called at the end of the constructor.
		if (this.SetInitialState().GetRemotePath() == null)
		{
			throw new ArgumentNullException(StringTable.Text344());
		}
		base.fF(parameters.GetMaxSize());
		// Read once here; CU and ToString report this stored value.
		this.fileSize = this.SetInitialState().GetRemotePath().GetSize();
		this.ApplyUploadRules(drive.UploadRules);
		base.SetInitialState();
	}

	public new StateResult SetInitialState()
	{
		return (StateResult)base.GetParameters();
	}

	protected override void OperationRun()
	{
		try
		{
			string path = base.GetRemotePath();
			FileSource file = ((OperationParameters)this.SetInitialState()).GetSession().DI(path, true);
			file.A(new EventHandler<UploadIdEventArgs>(this.OnUploadIdChanged));
			DateTime modified = this.SetInitialState().GetRemotePath().GetModifiedDate();
			using (Stream stream = this.SetInitialState().GetRemotePath().OpenStream())
			{
				file.Ep(stream, modified, this);
			}
		}
		catch (Exception ex)
		{
			// While the drive is neither mounted nor waiting, any failure, cancellation included,
			// ends the run silently, with no Refresh and no log entry.
			if (((IPersistenceOptions)Drive).c() != DriveStatus.DriveMounted && ((IPersistenceOptions)Drive).c() != DriveStatus.Waiting)
			{
				return;
			}
			// Refresh gets false for a cancellation and true for any other error. A cancellation
			// is logged and swallowed; any other error is logged and rethrown.
			this.SetInitialState().GetRemotePath().Refresh(this, !(ex is OperationCanceledException));
			if (ex is OperationCanceledException)
			{
				Log.Info3(string.Format(StringTable.Text345(), this.GetDescription()));
				return;
			}
			Log.Error2(string.Format(StringTable.Text346(), this.GetDescription()), ex);
			throw;
		}
		try
		{
			// After a normal upload, the second argument is false if the status is Cancelled or
			// Paused. A failure here is only logged, so the completed upload does not fail.
			this.SetInitialState().GetRemotePath().Refresh(this, ((IOperation)this).GetStatus() != OperationStatus.Cancelled && !(((IOperation)this).GetStatus() == OperationStatus.Paused));
		}
		catch (Exception ex2)
		{
			Log.Error2(string.Format(StringTable.Text347(), this.GetDescription()), ex2);
		}
	}

	public override long CU()
	{
		return this.fileSize;
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(StringTable.Text348(), this.fileSize);
	}

	protected override string GetOperationName()
	{
		return StringTable.Text046();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Put;
		}
	}

	/// <summary>
	/// The id is read from and written to the request object, not a field of this operation.
	/// </summary>
	public string GetUploadId()
	{
		return this.SetInitialState().UploadId;
	}

	public void SetUploadId(string value)
	{
		this.SetInitialState().UploadId = value;
	}

	public void AddUploadIdChanged(EventHandler<UploadIdEventArgs> handler)
	{
		EventHandler<UploadIdEventArgs> eventHandler = this.uploadIdChanged;
		EventHandler<UploadIdEventArgs> eventHandler2;
		// Compare-and-swap retry loop, so concurrent subscribers are not lost.
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<UploadIdEventArgs> value2 = (EventHandler<UploadIdEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<UploadIdEventArgs>>(ref this.uploadIdChanged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public void RemoveUploadIdChanged(EventHandler<UploadIdEventArgs> handler)
	{
		EventHandler<UploadIdEventArgs> eventHandler = this.uploadIdChanged;
		EventHandler<UploadIdEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<UploadIdEventArgs> value2 = (EventHandler<UploadIdEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<UploadIdEventArgs>>(ref this.uploadIdChanged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public void RaiseUploadIdChanged(UploadIdEventArgs args)
	{
		if (this.uploadIdChanged != null)
		{
			this.uploadIdChanged(this, args);
		}
	}

	private void OnUploadIdChanged(object sender, UploadIdEventArgs args)
	{
		// The upload id is stored before forwarding so listeners see the updated state.
		this.SetUploadId(args.GetUploadId());
		this.RaiseUploadIdChanged(args);
	}

	public bool GetFlag()
	{
		return this.flag;
	}

	public void SetFlag(bool value)
	{
		this.flag = value;
	}

	public byte[] GetFirstData()
	{
		return this.firstData;
	}

	public void SetFirstData(byte[] value)
	{
		this.firstData = value;
	}

	public byte[] GetSecondData()
	{
		return this.secondData;
	}

	public void SetSecondData(byte[] value)
	{
		this.secondData = value;
	}
}
