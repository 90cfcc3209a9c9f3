/*
 * Wraps an ICancelSource as a command. Running the command calls the source's bn. The first
 * WasCancelled event cancels the source and then unsubscribes the handler, so later cancellation
 * events do not reach the source again.
 */
using System;
using App.Strings;
using TorbeRo.Client.Command;

/// <summary>
/// PROTOTYPE
/// </summary>
[Obsolete("This is PROTOTYPE")]
internal class OperationCommand : CommandBase
{
	private ICancelSource operation;

	public OperationCommand(ICancelSource operation)
	{
		if (operation == null)
		{
			throw new ArgumentNullException(StringTable.Text252());
		}
		this.operation = operation;
		base.WasCancelled += new EventHandler(this.OnWasCancelled);
	}

	private void OnWasCancelled(object sender, EventArgs e)
	{
		this.operation.Cancel();
		base.WasCancelled -= new EventHandler(this.OnWasCancelled);
	}

	public ICancelSource GetOperation()
	{
		return this.operation;
	}

	protected override void RunInternal()
	{
		this.operation.bn();
	}
}
