/*
 * Runs a command that creates one cloud item. The constructor checks the request and hands it to
 * the base. RunInternal resolves the virtual path, picks a folder or a file and calls Create on
 * it.
 */
using System;

using App.Strings;

internal class LoadItemCommand : DriveCommandBase
{
    public LoadItemCommand(ItemRequest request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(StringTable.Text273());
        }
        if (((OperationParameters)request).GetSession() == null)
        {
            throw new ArgumentNullException(StringTable.Text274());
        }
        // These reach the inherited GetRemotePath and GetOptions, since ItemRequest hides only
        // GetSession.
        if (request.GetRemotePath() == null)
        {
            throw new ArgumentNullException(StringTable.Text354());
        }
        if (request.GetOptions() == null)
        {
            throw new ArgumentNullException(StringTable.Text276());
        }
        base.Initialize(request);
    }

    private ItemRequest Request()
    {
        return (ItemRequest)base.RootOperation();
    }

    protected override void RunInternal()
    {
        string path = this.Request().GetOptions().ToVirtualPath(this.Request().GetRemotePath());
        CloudFolderBase item;
        // The request's own GetSession is the enabled flag: true resolves a folder and false a
        // file.
        if (this.Request().GetSession())
        {
            item = ((OperationParameters)this.Request()).GetSession().GetFolder(path, false);
        }
        else
        {
            item = ((OperationParameters)this.Request()).GetSession().GetFile(path);
        }
        // Create receives this command itself, cast to FolderCreateOptions.
        item.Create((FolderCreateOptions)this);
    }
}
