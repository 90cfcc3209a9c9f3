using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

/// <summary>
/// Folder watcher that wraps .NET FileSystemWatcher and allows to filter brodcasted events</summary>
public class FileWatcher : IDisposable
{
    #region Properties

    /// <summary>
    ///  Adds a handler raised when a watched file or directory is changed.
    /// </summary>
    public void AddHandler(FileSystemEventHandler value)
    {
        FileSystemEventHandler originalHandler;
        FileSystemEventHandler combinedHandler;

        // Lock-free add: retries until no other thread changed the handler list between the read
        // and the swap.
        do
        {
            originalHandler = filterChanged;
            combinedHandler = (FileSystemEventHandler)System.Delegate.Combine(originalHandler, value);
        }
        while (originalHandler != System.Threading.Interlocked.CompareExchange<FileSystemEventHandler>(ref filterChanged, combinedHandler, originalHandler));
    }

    /// <summary>
    ///  Removes a handler raised when a watched file or directory is changed.
    /// </summary>
    public void RemoveHandler(FileSystemEventHandler value)
    {
        FileSystemEventHandler originalHandler;
        FileSystemEventHandler combinedHandler;

        // Same compare-and-swap loop as AddHandler, so concurrent add and remove do not lose
        // handlers.
        do
        {
            originalHandler = filterChanged;
            combinedHandler = (FileSystemEventHandler)System.Delegate.Remove(originalHandler, value);
        }
        while (originalHandler != System.Threading.Interlocked.CompareExchange<FileSystemEventHandler>(ref filterChanged, combinedHandler, originalHandler));
    }

    /// <summary>
    /// Gets a value indicating whether the component is enabled.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return watcher.EnableRaisingEvents;
        }
    }

    /// <summary>
    /// Sets a value indicating whether the component is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        watcher.EnableRaisingEvents = value;
    }

    /// <summary>
    /// Path to watched folder
    /// </summary>
	private String __Path;
	public String Path
	{
		get { return __Path; }
		private set { __Path = value; }
	}

    #endregion

    /// <summary>
    /// Creates new instance of watcher class.
    /// You need to provide path and pattern for files/subfolders which changes should be tracked.
    /// By default wathcer tracks only file changes.
    /// You can add create/delete/change flags to watch creation of folders/files or deletion of them.
    /// By default it doesn't raise events for subfolders
    /// </summary>
	/// <param name="path">Path to watched folder</param>
    /// <param name="pattern">Pattern for watched files/subfolders</param>
    /// <param name="filter">Set of flags that defines what should wathcer to track     </param>
	public FileWatcher(String path, String pattern, WatchEvents filter = WatchEvents.Changed)
    {
		Path = path;
        watchFilter = filter;

        // Events are raised only for the kinds set in filter; Renamed is never subscribed.
        watcher = new FileSystemWatcher(path, pattern);

        if ((filter & WatchEvents.Changed) == WatchEvents.Changed)
            watcher.Changed += new FileSystemEventHandler(watcher_Changed);

        if ((filter & WatchEvents.Created) == WatchEvents.Created)
            watcher.Created += new FileSystemEventHandler(watcher_Created);

        if ((filter & WatchEvents.Deleted) == WatchEvents.Deleted)
            watcher.Deleted += new FileSystemEventHandler(watcher_Deleted);

		watcher.IncludeSubdirectories = false;
        // Watching starts right away, so events can arrive before the constructor returns to the
        // caller.
        watcher.EnableRaisingEvents = true;
    }

    /// <summary>
    /// Stops watching and unsubscribes from the underlying watcher
    /// </summary>
    public void Stop()
    {
        watcher.EnableRaisingEvents = false;

        if ((watchFilter & WatchEvents.Changed) == WatchEvents.Changed)
            watcher.Changed -= new FileSystemEventHandler(watcher_Changed);

        if ((watchFilter & WatchEvents.Created) == WatchEvents.Created)
            watcher.Created -= new FileSystemEventHandler(watcher_Created);

        if ((watchFilter & WatchEvents.Deleted) == WatchEvents.Deleted)
            watcher.Deleted -= new FileSystemEventHandler(watcher_Deleted);

        // After Stop, Dispose does nothing and IsEnabled or SetEnabled throw
        // NullReferenceException.
        watcher = null;
    }

    /// <summary>
    /// Releases the underlying watcher
    /// </summary>
    public void Dispose()
    {
        if (watcher != null)
            watcher.Dispose();
    }

    #region Watcher Events

    private void watcher_Deleted(object sender, FileSystemEventArgs e)
    {
        HandleWatcherEvent(e);
    }

    private void watcher_Created(object sender, FileSystemEventArgs e)
    {
        HandleWatcherEvent(e);
    }

    private void watcher_Changed(object sender, FileSystemEventArgs e)
    {
        HandleWatcherEvent(e);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Handle wathcer event and filter double event
    /// </summary>
    /// <param name="e">Wathcer event</param>
    private void HandleWatcherEvent(FileSystemEventArgs e)
    {
        // Waits until the file is free before filtering, so the write time read next is the final
        // one; wait failures are only logged.
        Mutex fileAccess = FileHelper.GetFileAccess(e.FullPath); 
        try
        {
            FileHelper.WaitForAccess(fileAccess);
        }
        catch (Exception ex)
        {
            Log.Error2("Got exception when waiting for file access", ex);
        }
        finally
        {
            // The access is released before checking, so the event proceeds even when the wait
            // failed.
            FileHelper.FreeFileAccess(fileAccess);
        }

        try
        {
            // Exceptions from subscribers are logged and do not escape into the FileSystemWatcher
            // thread.
            if (checkFileWrite(e) && filterChanged != null)
            {
                filterChanged(this, e);
            }
        }
        catch (Exception ex)
        {
            Log.Error2( string.Format("Failed to process watcher event for {0}", e.FullPath ), ex);
        }
    }

    /// <summary>
    /// Checks whether file event should be raised
    /// </summary>
    /// <param name="e">Wathcer event</param>
    /// <returns>True - if event should be raised, otherwise - false</returns>
    private bool checkFileWrite(FileSystemEventArgs e)
    {
        // Paths are lower-cased so differing case maps to one writelog entry.
        String fullPath = e.FullPath.ToLower();

        // A delete forgets the file, so a later create with the same write time is still raised.
        if (e.ChangeType == WatcherChangeTypes.Deleted)
        {
            if ( writelog.ContainsKey( fullPath ) )
                writelog.Remove( fullPath );
        }
        else if ( FileTimes.FileExists( fullPath ) )
        {
            // A repeated event with an unchanged last write time is dropped; a file that no longer
            // exists passes through.
            DateTime curWT = FileTimes.GetFileLastWriteTime( fullPath );

            //Check whether file write was already catched
            if ( writelog.ContainsKey(fullPath) )
            {
                //Ignore event
                if ( writelog[fullPath] == curWT )
                    return false;
                //Refresh write time
                else
                    writelog[fullPath] = curWT;
            }
            //File wasn't catched early
            else 
                writelog.Add( fullPath, curWT );
        }

        return true;
    }

    

	FileSystemEventHandler filterChanged;
	FileSystemWatcher watcher;
	/// <summary>
	/// Keyed by lower-cased full path and holds the last write time seen; it is not locked, and
	/// entries go only on a delete event.
	/// </summary>
	Dictionary<String, DateTime> writelog = new Dictionary<String, DateTime>(); //Used for recording files that were previously catched
    WatchEvents watchFilter;

    #endregion

    /// <summary>
    /// Set of flags that define which events wathcer should track
    /// </summary>
    [Flags]
    public enum WatchEvents
    {
        /// <summary>
        /// Fires when file was changed
        /// </summary>
        Changed = 0x1,
        
        /// <summary>
        /// Fires when file was created
        /// </summary>
        Created = 0x2,

        /// <summary>
        /// Fires when file was deleted
        /// </summary>
        Deleted = 0x4,

        /// <summary>
        /// All events
        /// </summary>
        All = Changed | Created | Deleted
    }
}
