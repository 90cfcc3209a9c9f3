/*
 * Renames or moves a remote folder to the target path from the request. On SFTP and FTP backends,
 * a rename within the same parent is a single cs call with the new name. Otherwise each child from
 * dS is moved with dq into the matching folder under the new path. The source folder is then moved
 * itself unless fn() is true. Up to 100 child failures are logged and skipped; the next one aborts
 * the run.
 */
using System;
using App.Strings;
using TorbeRo.Client.Command;
using TorbeRo.Client.Options;
using TorbeRo.Drive;
using TorbeRo.Drive.Providers;

internal class RenameDirectoryOperation : OperationBase, IFileOperation, IOperation
{
	public void AddPathChanged(EventHandler<NotificationEventArgs> handler)
	{
	}

	public void RemovePathChanged(EventHandler<NotificationEventArgs> handler)
	{
	}

	/// <summary>
	/// The number of failures tolerated: the 101st failed child rethrows its exception and stops
	/// the move.
	/// </summary>
	private readonly int maxFailures = 100;

	public RenameDirectoryOperation(DriveFile drive, TextResult parameters)
		: base(drive, parameters)
	{
		if (string.IsNullOrEmpty(parameters.GetRemotePath()))
		{
			throw new ArgumentNullException(StringTable.Text339());
		}
		base.SetInitialState();
	}

	private TextResult GetRequest()
	{
		return (TextResult)base.GetParameters();
	}

	public string GetPath()
	{
		return this.GetRequest().GetRemotePath();
	}

	private string GetTargetPath()
	{
		// ToString shows this virtual form of the target path.
		return ((OperationParameters)this.GetRequest()).GetOptions().ToVirtualPath(this.GetPath());
	}

	protected override void OperationRun()
	{
		string path = base.GetRemotePath();
		string newPath = ((OperationParameters)this.GetRequest()).GetOptions().ToVirtualPath(this.GetRequest().GetRemotePath());
		// Parent and name are split from the target before the delimiter is appended below, so a
		// trailing delimiter does not affect them.
		string newParent = DirectoryAccess.GetParentPath(newPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
		string newName = PathSplitter.B(newPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
		CloudFolder folder = ((OperationParameters)this.GetRequest()).GetSession().Di(path);
		string currentParent = DirectoryAccess.GetParentPath(path, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
		if (!newPath.EndsWith(((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter.ToString()))
		{
			// The trailing delimiter makes newPath a folder prefix, for example "/b" becomes "/b/"
			// with '/'.
			newPath += ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter;
		}
		// Only a same-parent rename on SFTP or FTP takes the single cs call; any other backend, or
		// a change of parent, goes child by child.
		if (currentParent == newParent && (Drive.GetBackendType() == typeof(SFTPSettings) || Drive.GetBackendType() == typeof(FtpSettings)))
		{
			Log.InfoFormat4(StringTable.Text341(), folder.DC(), newName);
			folder.cs(newName, this);
			return;
		}
		Log.InfoFormat4(StringTable.Text342(), folder.DC(), newPath);
		int failures = 0;
		foreach (CloudFolderBase current in folder.dS(this))
		{
			// Each child's path is rebased from path onto newPath by ResolveRelativePath. The
			// parent of the result is fetched through fo with true, and dq moves the child there
			// with a null name.
			string itemPath = DirectoryAccess.ResolveRelativePath(current.DC(), path, newPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
			string itemParent = DirectoryAccess.GetParentPath(itemPath, ((OperationParameters)this.GetRequest()).GetSession().A().DefaultPathDelimiter);
			CloudFolder targetFolder = ((OperationParameters)this.GetRequest()).GetSession().fo(itemParent, true);
			try
			{
				current.dq(targetFolder, null, this);
			}
			catch (Exception ex)
			{
				failures++;
				Log.ErrorFormat3(StringTable.Text343(), current.DC(), itemPath, ex);
				if (failures > this.maxFailures)
				{
					throw ex;
				}
			}
		}
		// Once the children are moved the source folder is moved itself only when fn() is false,
		// into the new parent under the new name (cs would keep the old parent).
		if (!folder.fn())
		{
			folder.dq(((OperationParameters)this.GetRequest()).GetSession().fo(newParent, true), newName, this);
		}
	}

	public override string ToString()
	{
		return string.Format(StringTable.Text340(), GetOperationName(), base.GetRemotePath(), this.GetTargetPath());
	}

	protected override string GetOperationName()
	{
		return StringTable.Text111();
	}

	public override CommandType CommandType
	{
		get
		{
			return CommandType.Rename;
		}
	}
}
