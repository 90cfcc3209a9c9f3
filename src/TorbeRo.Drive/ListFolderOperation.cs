/*
 * Lists a remote folder and raises StateChanged with a CacheValue for each item found. When the
 * request's name mask (GetSession) has no wildcard, only that one item is looked up, first through
 * Dj and then through Di, and at most one event is raised. Otherwise the folder from fo gets DE
 * called on it, and its children are either enumerated directly when it is an mF or delivered
 * through OnItemsLoaded while Dd loads them. Afterwards the object from the request's
 * GetRemotePath, if any, has Set called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive;
using TorbeRo.Drive.Providers;

internal class ListFolderOperation : OperationBase, INotifyingOperation, IOperation
{
	private EventHandler<RequestEventArgs> stateChanged;

	/// <summary>
	/// The number of items from the current loading batch already raised by OnItemsLoaded. It is
	/// reset to 0 before each full listing.
	/// </summary>
	private int lastIndex;

	public void AddStateChanged(EventHandler<RequestEventArgs> handler)
	{
		EventHandler<RequestEventArgs> eventHandler = this.stateChanged;
		EventHandler<RequestEventArgs> eventHandler2;
		// Compare-and-swap retry loop, so concurrent subscribers are not lost.
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<RequestEventArgs> value2 = (EventHandler<RequestEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<RequestEventArgs>>(ref this.stateChanged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public void RemoveStateChanged(EventHandler<RequestEventArgs> handler)
	{
		EventHandler<RequestEventArgs> eventHandler = this.stateChanged;
		EventHandler<RequestEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<RequestEventArgs> value2 = (EventHandler<RequestEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<RequestEventArgs>>(ref this.stateChanged, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public ListFolderOperation(DriveFile drive, ListRequest parameters)
		: base(drive, parameters)
	{
		if (parameters == null)
		{
			throw new ArgumentNullException(StringTable.Text273());
		}
		base.SetInitialState();
	}

	private ListRequest GetRequest()
	{
		return (ListRequest)base.GetParameters();
	}

	/// <summary>
	/// True only for a non-null mask with neither '*' nor '?'. For example, "a.txt" gives true,
	/// "*.txt" gives false and null gives false.
	/// </summary>
	private static bool IsPlainName(string mask)
	{
		if (mask != null)
		{
			return mask.IndexOfAny(new char[] { '*', '?' }) == -1;
		}
		return false;
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		Log.InfoFormat4(StringTable.Text333(), Thread.CurrentThread.ManagedThreadId, path);
		try
		{
			if (ListFolderOperation.IsPlainName(this.GetRequest().GetSession()))
			{
				// The mask is joined to the request's remote folder path with PathBuilder.a, then
				// mapped to a virtual path before the lookup.
				string combinedPath = PathBuilder.a(((OperationParameters)this.GetRequest()).GetRemotePath(), this.GetRequest().GetSession());
				string itemPath = ((OperationParameters)this.GetRequest()).GetOptions().ToVirtualPath(combinedPath);
				CloudFolderBase item;
				try
				{
					item = ((OperationParameters)this.GetRequest()).GetSession().Dj(itemPath);
				}
				catch (Exception ex)
				{
					// Only a not-found style failure falls through to a folder lookup: a
					// FileNotFoundException, or an ArgumentException whose message equals
					// StringTable.Text331. Any other exception propagates.
					if (!(ex is FileNotFoundException || ex is ArgumentException && ex.Message == StringTable.Text331()))
					{
						throw;
					}
					try
					{
						item = ((OperationParameters)this.GetRequest()).GetSession().Di(itemPath);
					}
					catch (DirectoryNotFoundException)
					{
						// Neither a file nor a folder: the single-name path ends with no event
						// rather than failing.
						item = null;
					}
				}
				if (item != null)
				{
					this.RaiseStateChanged(item);
				}
				return;
			}
			CloudFolder folder = ((OperationParameters)this.GetRequest()).GetSession().fo(path, true);
			folder.DE();
			this.lastIndex = 0;
			// An mF yields its children directly from GO. Other folders report them through the
			// handler hooked by B, and the finally below unhooks it with b, so the handler does
			// not stay attached after this run.
			if (folder is mF)
			{
				foreach (CloudFolderBase current in ((mF)folder).GO(this))
				{
					if (current is FileSource)
					{
						this.RaiseStateChanged((FileSource)current);
					}
					else
					{
						this.RaiseStateChanged((CloudFolder)current);
					}
				}
			}
			else
			{
				folder.B(new Nz(this.OnItemsLoaded));
			}
			try
			{
				// Dd is called for both kinds of folder. Here its array length is only logged,
				// because the items were already raised by the loop above or by OnItemsLoaded.
				CloudFolderBase[] array = folder.Dd(this);
				Log.InfoFormat4(StringTable.Text334(), path, array.Length);
			}
			finally
			{
				if (!(folder is mF))
				{
					folder.b(new Nz(this.OnItemsLoaded));
				}
			}
		}
		finally
		{
			Log.InfoFormat5(StringTable.Text335(), path);
			// This sits in the outer finally, so Set is called whether the listing succeeded,
			// failed or returned early from the single-name path.
			if (this.GetRequest().GetRemotePath() != null)
			{
				this.GetRequest().GetRemotePath().Set();
			}
		}
	}

	private void OnItemsLoaded(object sender, Nw e)
	{
		if (e.A() > 0)
		{
			// When e.E() is true the loop restarts from 0; otherwise it resumes at lastIndex.
			// Example: with lastIndex 3, e.A() 5 and E false, items 3 and 4 are raised and
			// lastIndex becomes 5.
			for (int i = ((!e.E()) ? this.lastIndex : 0); i < e.A(); i++)
			{
				this.RaiseStateChanged(e.a()[i]);
			}
			// lastIndex is the count raised so far; the next batch resumes after it.
			this.lastIndex = e.A();
		}
	}

	private void RaiseStateChanged(CloudFolderBase item)
	{
		MetadataLoadType metadataLoadType = this.GetRequest().GetOptions();
		// Any load type other than None gets OnDemand added to it; None passes through unchanged.
		if (metadataLoadType != MetadataLoadType.None)
		{
			metadataLoadType |= MetadataLoadType.OnDemand;
		}
		CacheValue value = FileEntry.Create(item, ((OperationParameters)this.GetRequest()).GetOptions(), metadataLoadType);
		if (this.stateChanged != null)
		{
			this.stateChanged(this, new RequestEventArgs(value));
		}
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(StringTable.Text336(), this.GetRequest().GetSession());
	}

	protected override string GetOperationName()
	{
		return StringTable.Text337();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Get;
		}
	}
}
