/*
 * Renames or moves one remote file, and carries the per-request upload id plus flag and data
 * storage for the multipart interfaces. The constructor requires a target path. OperationRun
 * converts the target to a virtual path, splits it into folder and name, and compares that folder
 * with the source file's current folder to choose between cs and dq. The upload id is read and
 * written on the request object, not on the operation. The uploadIdChanged event fires only when
 * RaiseUploadIdChanged is called.
 */
using System;
using System.Threading;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive.Providers;

/// <summary>
/// Moves or renames one remote file; the upload id and data members back IMultipartUpload and IMultipartUploadData.
/// </summary>
internal class RenameFileOperation : OperationBase, IDescribedOperation, IOperation, IMultipartUpload, IMultipartUploadData
{
	private EventHandler<UploadIdEventArgs> uploadIdChanged;

	private bool flag;

	private byte[] firstData;

	private byte[] secondData;

	public RenameFileOperation(DriveFile drive, TextResult parameters)
		: base(drive, parameters)
	{
		// A null or empty target throws before SetInitialState, so an operation without a
		// destination is never initialised.
		if (string.IsNullOrEmpty(parameters.GetRemotePath()))
		{
			throw new ArgumentNullException(StringTable.Text339());
		}
		base.SetInitialState();
	}

	private TextResult GetRequest()
	{
		return (TextResult)base.GetParameters();
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		// The target is converted with ToVirtualPath before splitting, so the folder comparison
		// and the fo lookup both work on virtual paths.
		string newPath = ((OperationParameters)this.GetRequest()).GetOptions().ToVirtualPath(this.GetRequest().GetRemotePath());
		string newFolder = PathSplitter.A(newPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
		string newName = PathSplitter.B(newPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
		// The source file is looked up first, so a failed lookup ends the run before anything is
		// renamed or moved.
		FileSource file = ((OperationParameters)this.GetRequest()).GetSession().Dj(path);
		// Leading delimiters are trimmed on both sides so the same folder written with or without
		// a leading delimiter compares equal.
		string currentFolder = file.aUv.DC().TrimStart(new char[] { ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter });
		if (currentFolder == newFolder.TrimStart(new char[] { ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter }))
		{
			// Same folder means a rename in place; otherwise the file is moved into the target
			// folder under the new name.
			file.cs(newName, this);
			return;
		}
		// fo is called with true here, as in the folder listing and folder rename operations,
		// before dq moves the file under newName.
		CloudFolder targetFolder = ((OperationParameters)this.GetRequest()).GetSession().fo(newFolder, true);
		file.dq(targetFolder, newName, this);
	}

	public string GetLabel()
	{
		return this.GetRequest().GetRemotePath();
	}

	private string GetTargetPath()
	{
		return ((OperationParameters)this.GetRequest()).GetOptions().ToVirtualPath(this.GetLabel());
	}

	public override string ToString()
	{
		return string.Format(StringTable.Text340(), GetOperationName(), base.GetRemotePath(), this.GetTargetPath());
	}

	protected override string GetOperationName()
	{
		return StringTable.Text110();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Rename;
		}
	}

	public string GetUploadId()
	{
		// The id lives on the request, so whatever holds the request sees the same value the
		// operation stores.
		return this.GetRequest().UploadId;
	}

	public void SetUploadId(string value)
	{
		this.GetRequest().UploadId = value;
	}

	public void AddUploadIdChanged(EventHandler<UploadIdEventArgs> handler)
	{
		// Lock-free add: Combine is retried until CompareExchange finds the field unchanged since
		// it was read.
		EventHandler<UploadIdEventArgs> eventHandler = this.uploadIdChanged;
		EventHandler<UploadIdEventArgs> eventHandler2;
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
		// With no handlers attached, raising does nothing instead of throwing.
		if (this.uploadIdChanged != null)
		{
			this.uploadIdChanged(this, args);
		}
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
