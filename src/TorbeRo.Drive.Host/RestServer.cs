/*
 * Keeps one keep-alive session per MBS-backed drive, keyed by settings ID in a shared registry
 * created on first access. Each session runs a timer that first fires after one second. On every
 * tick, or when the drive reports Stopped, the timer is replaced by a six-hour one and Ended is
 * raised with a count unless that count is zero. Unregister stops the session so no new timer is
 * started.
 */
using System;
using System.Collections.Generic;
using System.Timers;

class MbsSessionRegistry
{
	private static MbsSessionRegistry m_instance;

    private object _lockObject = new object();
    private Dictionary<string, MbsKeepAliveSession> _mapAgents = new Dictionary<string, MbsKeepAliveSession>();

	public static MbsSessionRegistry Instance
	{
		get { return m_instance ?? ( m_instance = new MbsSessionRegistry() ); }
	}

    public void Register(string settingsId, DriveFile drive, TorbeRo.Drive.Options.Accounts accounts, TorbeRo.Drive.WebService.MBS.BackupDestination destination)
    {
        // The session starts its timer when constructed, before it is added to the map. Add throws
        // ArgumentException for a duplicate ID.
        MbsKeepAliveSession listener = new MbsKeepAliveSession(drive, accounts, destination);
        listener.AddEndedHandler(OnListenerStopped);

        bool lockTaken = false;
        try
        {
			System.Threading.Monitor.Enter(_lockObject, ref lockTaken);
            _mapAgents.Add(settingsId, listener);
        }
        finally
        {
            if (lockTaken)
                System.Threading.Monitor.Exit(_lockObject);
        }
    }

    public void Unregister(string settingsId)
    {
        MbsKeepAliveSession listener;
        bool lockTaken = false;
      
        try
        {
			System.Threading.Monitor.Enter(_lockObject, ref lockTaken);
            _mapAgents.TryGetValue(settingsId, out listener);
            if (listener != null)
            {
                // The Ended handler is detached and the session's timer and drive subscription
                // are released.
                listener.RemoveEndedHandler(OnListenerStopped);
                listener.Stop();
                _mapAgents.Remove(settingsId);
            }
        }
		finally
		{
				if (lockTaken)
				System.Threading.Monitor.Exit(_lockObject);
		}
    }


    void OnListenerStopped(object sender, SessionEventArgs e)
    {
    }
}

class MbsKeepAliveSession
{
    private const double UpdateIntervalMilliseconds = 1000d;
    /// <summary>
    /// Six hours in milliseconds: 6 × 3,600 × 1,000 = 21,600,000.
    /// </summary>
    private const double Interval6Hours = 21600000d;

    protected System.Timers.Timer timer;
    private event EventHandler<SessionEventArgs> Ended;
    private readonly object timerLock = new object();
    /// <summary>
    /// Stop sets this under timerLock, and OnStopped checks it under the same lock, so no timer is
    /// started after Stop.
    /// </summary>
    private bool closed;

	public void AddEndedHandler(EventHandler<SessionEventArgs> handler)
	{
		Ended += handler;
	}

	public void RemoveEndedHandler(EventHandler<SessionEventArgs> handler)
	{
		Ended -= handler;
	}

	public void Stop()
	{
		Session.Stopped -= OnDriveStopped;
		lock (timerLock)
		{
			closed = true;
			timer.Close();
			timer.Dispose();
		}
	}

	public DriveFile Session
	{
		get;
		private set;
	}

	public TorbeRo.Drive.Options.Accounts Accounts
	{
		get;
		private set;
	}

	public TorbeRo.Drive.WebService.MBS.BackupDestination Destination
	{
		get;
		private set;
	}

	public MbsKeepAliveSession(DriveFile drive, TorbeRo.Drive.Options.Accounts accounts, TorbeRo.Drive.WebService.MBS.BackupDestination destination)
    {
        Session = drive;
		Session.Stopped += OnDriveStopped;
		Accounts = accounts;
        Destination = destination;
        StartTimerWithInterval(UpdateIntervalMilliseconds);
    }

	private void OnDriveStopped(object sender, SessionEventArgs e)
    {
        OnStopped(e.TotalOperations);
    }

    void Close_Timer(object sender, ElapsedEventArgs e)
    {
        // A timer tick passes the drive's GetSize() value as the total for Ended.
        OnStopped(Session.GetSize());
    }

	/// <summary>
	/// The timer is swapped first, even for a zero total, so after the first tick or any drive stop
	/// the next fire is six hours away. Ended is raised outside the lock and skipped when the total
	/// is zero.
	/// </summary>
	private void OnStopped(long totalOperations)
	{
		lock (timerLock)
		{
			if (closed)
			{
				return;
			}
			timer.Close();
			timer.Dispose();

			StartTimerWithInterval(Interval6Hours);
		}

		if (totalOperations == 0)
		{
			return;
		}

		if (Ended != null)
		{
			Ended(this, new SessionEventArgs(totalOperations));
		}		
	}

	private void StartTimerWithInterval(double interval)
	{
        timer = new System.Timers.Timer(interval);
        timer.Elapsed += Close_Timer;
        timer.Start();
    }
}
