/// <summary>
/// Deletes the remote folder at the mapped remote path. It starts in Queued.
/// </summary>
class DeleteOperation2 : OperationBase, DeleteOperation, IOperation
{
    public DeleteOperation2(DriveFile drive, OperationParameters parameters)
        : base(drive,parameters)
    {
        this.SetInitialState();
    }

    public override TorbeRo.Client.Command.CommandType CommandType
    {
        get
        {
            return TorbeRo.Client.Command.CommandType.DeleteFolder;
        }
    }

    protected override void OperationRun()
    {
        string fullKey = this.GetRemotePath();
        CloudFolderBase folder = this.GetParameters().GetSession().GetFolder(fullKey, true);
        folder.Delete(this);
    }

    protected override string GetOperationName()
    {
        return "DeleteFolder";
    }
}
