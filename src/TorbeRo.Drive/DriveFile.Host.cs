using System;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Drive.Options;

/// <summary>
/// The drive's work since it was mounted, reported when it stops.
/// </summary>
public class SessionEventArgs : EventArgs
{
    public SessionEventArgs(long totalOperations)
    {
        TotalOperations = totalOperations;
    }

    public long TotalOperations { get; private set; }
}

public partial class DriveFile
{
    private EventHandler<SessionEventArgs> stopped;

    /// <summary>
    /// Raised when the drive is unmounted, with the size it uploaded.
    /// </summary>
    public event EventHandler<SessionEventArgs> Stopped
    {
        add
        {
            if (this.stopped == null)
            {
                this.StatusChanged += this.OnStatusChanged;
            }
            this.stopped += value;
        }
        remove
        {
            this.stopped -= value;
        }
    }

    /// <summary>
    /// The logging settings of the host that mounted the drive.
    /// </summary>
    public LogSettings RemoteHost { get; private set; }

    public void SetRemoteHost(LogSettings remoteHost)
    {
        this.RemoteHost = remoteHost;
    }

    private void OnStatusChanged(object sender, DriveStatusEventArgs e)
    {
        EventHandler<SessionEventArgs> handler = this.stopped;
        if (e.Status == DriveStatus.Unmounted && handler != null)
        {
            handler(this, new SessionEventArgs(this.GetSize()));
        }
    }
}
