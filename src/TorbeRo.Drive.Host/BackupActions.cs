using TorbeRo.Client.Options;
using TorbeRo.Drive.Remote;

/// <summary>
/// The backup product's work items the operations list tells apart; the work itself belongs to
/// that product.
/// </summary>
public abstract class BackupAction : CommandQueueWorkItem
{
    public abstract OperationType OperationType { get; }
}

public abstract class BackupActionWithStatus : BackupAction
{
    /// <summary>The storage account the action works on.</summary>
    public Settings BSSettings { get; set; }

    public string Name { get; set; }

    public OperationStatus Status { get; set; }
}

public class Backup : BackupActionWithStatus
{
    public override OperationType OperationType => OperationType.BackupNow;
}

public class Cleanup : BackupActionWithStatus
{
    public override OperationType OperationType => OperationType.Cleanup;
}

public class Verification : BackupActionWithStatus
{
    public override OperationType OperationType => OperationType.Verification;
}

public class Restore : BackupActionWithStatus
{
    public string RestoreToPath { get; set; }

    public override OperationType OperationType => OperationType.RestoreVersionInfo;
}

public class RestoreDir : Restore
{
    public override OperationType OperationType => OperationType.RestoreDir;
}

public class RestoreFile : Restore
{
    public override OperationType OperationType => OperationType.RestoreFile;
}

public class RestoreVersion : Restore
{
}

partial class OperationQueue
{
    /// <summary>
    /// Cancels a work item on its own thread.
    /// </summary>
    private static void UserCommandWork(object workItem)
    {
        ((CommandQueueWorkItem)workItem).Cancel();
    }
}
