using System;
using System.Threading;
using TorbeRo.Drive.Options;

/// <summary>
/// Result of the tray's last attempt to reach the host.
/// </summary>
public enum InformationCode
{
	NoError,
	ServiceUnavailable
}

/// <summary>
/// The members the tray program calls.
/// </summary>
public partial class AlarmDispatcher
{
	private InformationCode m_lastInfoCode = InformationCode.NoError;
	private bool m_connectTried;
	private readonly object m_watchSync = new object();
	private Timer m_watchdog;

	/// <summary>
	/// Raised when a connection attempt ends differently from the one before: the tray's first
	/// attempt starts a watchdog that checks the host again every few seconds.
	/// </summary>
	public event EventHandler HealtchChanged;

	public InformationCode LastInfoCode
	{
		get { return m_lastInfoCode; }
	}

	public bool HasDrives
	{
		get { return AppContext.MappedDriveSettings.MappedDriveCollection.Count > 0; }
	}

	/// <summary>
	/// Connects as ConnectToRemote does; a host that can't be reached is logged and kept in
	/// LastInfoCode instead of thrown, so the tray starts without it.
	/// </summary>
	public bool TryConnectToRemote()
	{
		InformationCode code;
		try
		{
			ConnectToRemote();
			code = InformationCode.NoError;
		}
		catch (Exception ex)
		{
			if (m_lastInfoCode == InformationCode.NoError)
			{
				Log.Error2("Unable to connect to the host", ex);
			}
			code = InformationCode.ServiceUnavailable;
		}
		bool changed = m_connectTried && code != m_lastInfoCode;
		m_connectTried = true;
		m_lastInfoCode = code;
		if (changed)
		{
			Raise(() => HealtchChanged?.Invoke(this, EventArgs.Empty));
		}
		if (m_watchdog == null)
		{
			m_context = SynchronizationContext.Current;
			m_watchdog = new Timer(state => CheckHost(), null, 2000, 2000);
		}
		return code == InformationCode.NoError;
	}

	/// <summary>
	/// The watchdog's check: a host that no longer answers is let go, then reached again.
	/// </summary>
	private void CheckHost()
	{
		if (!Monitor.TryEnter(m_watchSync))
		{
			return;
		}
		try
		{
			if (UserLogged())
			{
				Server.GetTrafficDetails();
			}
		}
		catch (Exception)
		{
			DisconnectFromRemote();
		}
		TryConnectToRemote();
		Monitor.Exit(m_watchSync);
	}

	/// <summary>
	/// The host serves this user: the tray is connected to it.
	/// </summary>
	public bool UserLogged()
	{
		lock (m_sync)
		{
			return m_server != null;
		}
	}

	/// <summary>
	/// Asks the host to stop, which releases its drives and their cache.
	/// </summary>
	public void StoppingService()
	{
		Server.StopHost();
		DisconnectFromRemote();
	}
}
