using System.Collections.Generic;
using TorbeRo.Drive.Remote;

/// <summary>
/// The host's operation queue, for the operations window.
/// </summary>
public partial class AlarmDispatcher
{
	public List<OperationInfo> GetOperationsList()
	{
		return Server.GetOperationsList();
	}

	public void CancelOperation(OperationInfo operation)
	{
		Server.CancelOperation(operation);
	}

	public void RetryOperation(OperationInfo operation)
	{
		Server.RetryOperation(operation);
	}
}
