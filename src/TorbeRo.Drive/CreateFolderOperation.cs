/*
 * Creates a remote folder. The operation resolves its remote path, gets a folder object from the
 * session's fo with true, and passes itself to that folder's Da. Its command type is
 * ReloadMetadata.
 */
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive.Providers;

internal class CreateFolderOperation : OperationBase, FolderCreateOperation, IOperation
{
	public CreateFolderOperation(DriveFile drive, EncryptionContext parameters)
		: base(drive, parameters)
	{
		base.SetInitialState();
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		CloudFolder folder = base.GetParameters().GetSession().fo(path, true);
		folder.Da(this);
	}

	protected override string GetOperationName()
	{
		return StringTable.Text329();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.ReloadMetadata;
		}
	}
}
