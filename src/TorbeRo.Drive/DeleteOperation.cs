/*
 * Deletes one remote entry. The operation resolves its remote path through the session's Dj, which
 * returns a CloudFolderBase, and hands itself to that entry's cT. Its command type is Delete.
 */
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive.Providers;

/// <summary>
/// Команда на удаление какой-либо сущности из облака.
/// </summary>
internal class DeleteFileOperation : OperationBase, FileDeleteOperation, IOperation
{
	public DeleteFileOperation(DriveFile drive, OperationParameters parameters)
		: base(drive, parameters)
	{
		base.SetInitialState();
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		CloudFolderBase entry = base.GetParameters().GetSession().Dj(path);
		entry.cT(this);
	}

	protected override string GetOperationName()
	{
		return StringTable.Text330();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Delete;
		}
	}
}
