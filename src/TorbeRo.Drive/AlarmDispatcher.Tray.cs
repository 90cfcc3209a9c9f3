using System;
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
/// The members the tray program (006) calls.
/// </summary>
public partial class AlarmDispatcher
{
	private InformationCode m_lastInfoCode = InformationCode.NoError;
	private bool m_connectTried;

	/// <summary>
	/// Raised when a connection attempt ends differently from the one before.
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
			Log.Error2("Unable to connect to the host", ex);
			code = InformationCode.ServiceUnavailable;
		}
		bool changed = m_connectTried && code != m_lastInfoCode;
		m_connectTried = true;
		m_lastInfoCode = code;
		if (changed && HealtchChanged != null)
		{
			HealtchChanged(this, EventArgs.Empty);
		}
		return code == InformationCode.NoError;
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
