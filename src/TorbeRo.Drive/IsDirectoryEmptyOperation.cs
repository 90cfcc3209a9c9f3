/*
 * Checks whether a remote folder has children. It resolves the folder with the session's Di and
 * asks dS for at most one item. The answer is stored as the operation result through base.A and is
 * also raised as a FlagEventArgs event. A missing folder either counts as empty or rethrows,
 * depending on a flag read from the request at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive.Providers;

internal class IsDirectoryEmptyOperation : OperationBase, IProgressOperation, IOperation
{
	/// <summary>
	/// Copied from the request's GetSession in the constructor. When true, a
	/// DirectoryNotFoundException gives an empty result instead of failing.
	/// </summary>
	protected bool treatMissingAsEmpty;

	private EventHandler<FlagEventArgs> dataReceived;

	public IsDirectoryEmptyOperation(DriveFile drive, ExtendedOperationParameters parameters)
		: base(drive, parameters)
	{
		base.SetInitialState();
		this.treatMissingAsEmpty = parameters.GetSession();
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		try
		{
			CloudFolder folder = base.GetParameters().GetSession().Di(path);
			using (IEnumerator<CloudFolderBase> enumerator = folder.dS(this).GetEnumerator())
			{
				// Only one MoveNext is made: any first item means not empty, and no items means
				// empty.
				if (enumerator.MoveNext())
				{
					base.A(false);
				}
				else
				{
					base.A(true);
				}
			}
		}
		catch (DirectoryNotFoundException)
		{
			// When the flag is true, base.A receives true, the same value an empty listing would
			// store.
			if (this.treatMissingAsEmpty)
			{
				base.A(this.treatMissingAsEmpty);
			}
			else
			{
				throw;
			}
		}
		catch (Exception)
		{
			throw;
		}
		// The stored result is read back from fB, so the event carries whichever value was set
		// above. This line is not reached when an exception escapes.
		this.RaiseDataReceived((bool)base.fB());
	}

	public void AddDataReceived(EventHandler<FlagEventArgs> handler)
	{
		EventHandler<FlagEventArgs> eventHandler = this.dataReceived;
		EventHandler<FlagEventArgs> eventHandler2;
		// Compare-and-swap loop: if another thread changed the field between the read and the
		// exchange, the combine is retried on the latest list, so concurrent add and remove calls
		// are not lost.
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<FlagEventArgs> value2 = (EventHandler<FlagEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<FlagEventArgs>>(ref this.dataReceived, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public void RemoveDataReceived(EventHandler<FlagEventArgs> handler)
	{
		EventHandler<FlagEventArgs> eventHandler = this.dataReceived;
		EventHandler<FlagEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			// Same loop as the add method, using Delegate.Remove instead of Combine.
			EventHandler<FlagEventArgs> value2 = (EventHandler<FlagEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<FlagEventArgs>>(ref this.dataReceived, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	private void RaiseDataReceived(bool isEmpty)
	{
		if (this.dataReceived != null)
		{
			this.dataReceived(this, new FlagEventArgs(isEmpty));
		}
	}

	protected override string GetOperationName()
	{
		return StringTable.Text328();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Get;
		}
	}
}
