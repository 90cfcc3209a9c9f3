/*
 * Downloads a remote file into a local target. The constructor checks that the request names a
 * target. OperationRun opens the remote source as a stream, taking a ranged read when the source
 * is a Ks. StreamHelper.A then copies that stream into the target and is given the operation
 * itself.
 */
using System.ComponentModel;
using System.IO;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive;
using TorbeRo.Drive.Providers;

internal class GetFileOperation : OperationBase, DownloadOperation, IOperation
{
	public GetFileOperation(DriveFile drive, PathRequest parameters)
		: base(drive, parameters)
	{
		// This fails only when both are missing: an empty or null GetSession string is accepted as
		// long as GetRemotePath supplies a target object.
		if (string.IsNullOrEmpty(parameters.GetSession()) && parameters.GetRemotePath() == null)
		{
			throw new InvalidEnumArgumentException(StringTable.Text338());
		}
		base.SetInitialState();
	}

	private PathRequest GetRequest()
	{
		return (PathRequest)base.GetParameters();
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		FileSource file = ((OperationParameters)this.GetRequest()).GetSession().a(path);
		Ks rangedFile = null;
		if (file is Ks)
		{
			rangedFile = (Ks)file;
		}
		// For a Ks, the read starts at offset 0 and uses the count that fq() returns. Any other
		// source is read through C().
		using (Stream stream = ((rangedFile != null) ? rangedFile.cp(0L, file.fq(), this, false) : file.C()))
		{
			// FileMode.Create makes or truncates the local file; FileShare.Read lets others read it
			// during the copy.
			Stream stream2 = ((this.GetRequest().GetRemotePath() != null) ? this.GetRequest().GetRemotePath().OpenRead() : new FileStream(this.GetRequest().GetSession(), FileMode.Create, FileAccess.Write, FileShare.Read));
			using (stream2)
			{
				StreamHelper.A(stream, stream2, this);
			}
		}
	}

	protected override string GetOperationName()
	{
		return StringTable.Text109();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Get;
		}
	}
}
