/*
 * Looks up one remote path and builds a FileEntry for it. The entry is stored as the operation
 * result with base.A, and Finished is raised only when an entry was found. A path ending in the
 * backend's delimiter is treated as a folder. Other paths are tried as a file first, then as a
 * folder when the file lookup reports not found. When AppContext.HasOwnerId is set, lookups use a
 * and A followed by a cR() check instead of Dj and Di.
 */
using System;
using System.IO;
using System.Threading;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Drive;
using TorbeRo.Drive.Providers;

internal class LoadMetadataOperation : OperationBase, IOperationCompletable, IOperation
{
	private EventHandler<RequestEventArgs> finished;

	public LoadMetadataOperation(DriveFile drive, MetadataRequest parameters)
		: base(drive, parameters)
	{
		base.SetInitialState();
	}

	private MetadataRequest GetRequest()
	{
		return (MetadataRequest)base.GetParameters();
	}

	protected override void OperationRun()
	{
		FileEntry entry;
		string path = this.GetRemotePath();
		// Example: with delimiter '/', "docs/" takes the folder branch and "docs" takes the
		// file-then-folder branch.
		bool isCloudDirectory = path.EndsWith(((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter.ToString());
		if (isCloudDirectory)
		{
			try
			{
				CloudFolder folder = ((OperationParameters)this.GetRequest()).GetSession().Di(path);
				// Folder entries are built with MetadataLoadType.None, while file entries pass the
				// request's own GetSession value.
				entry = FileEntry.Create(folder, this.GetRequest().GetOptions(), MetadataLoadType.None);
			}
			catch (DirectoryNotFoundException)
			{
				entry = null;
			}
		}
		else
		{
			try
			{
				FileSource file = null;
				if (AppContext.HasOwnerId)
				{
					file = ((OperationParameters)this.GetRequest()).GetSession().a(path);
					// A false cR() is turned into FileNotFoundException so that it reaches the
					// folder fallback in the catch below.
					if (!file.cR())
					{
						throw new FileNotFoundException();
					}
				}
				else
				{
					file = ((OperationParameters)this.GetRequest()).GetSession().Dj(path);
				}
				entry = FileEntry.Create(file, this.GetRequest().GetOptions(), this.GetRequest().GetSession());
			}
			catch (Exception ex)
			{
				// A not-found result from the file lookup retries the path as a folder. If the
				// folder is missing too, entry is left null.
				if (ex is FileNotFoundException || ex is ArgumentException && ex.Message == StringTable.Text331())
				{
					try
					{
						CloudFolder folder2 = null;
						if (AppContext.HasOwnerId)
						{
							folder2 = ((OperationParameters)this.GetRequest()).GetSession().A(path);
							if (!folder2.cR())
							{
								throw new DirectoryNotFoundException();
							}
						}
						else
						{
							folder2 = ((OperationParameters)this.GetRequest()).GetSession().Di(path);
						}
						entry = FileEntry.Create(folder2, this.GetRequest().GetOptions(), MetadataLoadType.None);
					}
					catch (DirectoryNotFoundException)
					{
						entry = null;
					}
				}
				else if (!((OperationParameters)this.GetRequest()).GetSession().A().IsEmptyFolderCreationSupported && AppContext.HasOwnerId && ex is DirectoryNotFoundException)
				{
					entry = null;
				}
				else
				{
					throw;
				}
			}
		}
		// A null result is stored as well; only the event is skipped when nothing was found.
		base.A(entry);
		if (entry != null)
		{
			this.RaiseFinished(entry);
		}
	}

	public void AddFinished(EventHandler<RequestEventArgs> handler)
	{
		EventHandler<RequestEventArgs> eventHandler = this.finished;
		EventHandler<RequestEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<RequestEventArgs> value2 = (EventHandler<RequestEventArgs>)Delegate.Combine(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<RequestEventArgs>>(ref this.finished, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	public void RemoveFinished(EventHandler<RequestEventArgs> handler)
	{
		EventHandler<RequestEventArgs> eventHandler = this.finished;
		EventHandler<RequestEventArgs> eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler<RequestEventArgs> value2 = (EventHandler<RequestEventArgs>)Delegate.Remove(eventHandler2, handler);
			eventHandler = Interlocked.CompareExchange<EventHandler<RequestEventArgs>>(ref this.finished, value2, eventHandler2);
		}
		while (eventHandler != eventHandler2);
	}

	private void RaiseFinished(FileEntry entry)
	{
		if (this.finished != null)
		{
			this.finished(this, new RequestEventArgs(entry));
		}
	}

	protected override string GetOperationName()
	{
		return StringTable.Text332();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Get;
		}
	}
}
