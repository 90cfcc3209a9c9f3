/// <summary>
/// Deletes the remote folder at the mapped remote path. It starts in Queued.
/// </summary>
class DeleteFolderOperation : OperationBase, DeleteOperation, IOperation
{
    public DeleteFolderOperation(DriveFile drive, OperationParameters parameters)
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
        // The second argument is true here, as in CreateFolderOperation's fetch by path; the
        // folder found for the remote path does the deletion and receives this operation.
        CloudFolderBase folder = this.GetParameters().GetSession().GetFolder(fullKey, true);
        folder.Delete(this);
    }

    protected override string GetOperationName()
    {
        // A fixed literal, where CreateFolderOperation takes its name from the string table.
        return "DeleteFolder";
    }
}
