using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Threading.Tasks;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;

/// <summary>
/// Client side of the host's remote interface: connects to the host over the channel the service
/// settings name, relays the host's messages and drive status changes, and forwards drive requests.
/// </summary>
public partial class AlarmDispatcher
{
	private static readonly AlarmDispatcher s_instance = new AlarmDispatcher();
	private static IChannel s_channel;
	private readonly object m_sync = new object();
	private IRemoteServer m_server;
	private EventsProxy m_events;
	private Task m_relay = Task.FromResult(0);
	private SynchronizationContext m_context;

	public event MessageArrivedEvent MessageArrived;
	public event DriveStatusChangedEvent DriveStatusChanged;

	public static AlarmDispatcher Instance
	{
		get { return s_instance; }
	}

	public static AlarmDispatcher A()
	{
		return s_instance;
	}

	public static AlarmDispatcher GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Address of the host's remote server: for "tcp" the loopback port the host saved in the
	/// service settings, otherwise the named pipe of the IPC channel.
	/// </summary>
	public static string ServerUrl
	{
		get
		{
			ServiceSettings options = ServiceSettings.Load(AppContext.OptionsFilePath);
			return options.ChannelType == "tcp"
				? string.Format("tcp://127.0.0.1:{0}/{1}", options.Port, AppContext.ServerPortName)
				: string.Format("ipc://{0}/RemoteServer", AppContext.ServerPortName);
		}
	}

	/// <summary>
	/// Connects once; throws when the host can't be reached.
	/// </summary>
	public void ConnectToRemote()
	{
		lock (m_sync)
		{
			if (m_server != null)
			{
				return;
			}
			RegisterClientChannel();
			var server = (IRemoteServer)Activator.GetObject(typeof(IRemoteServer), ServerUrl);
			var events = new EventsProxy();
			// The host's calls return at once: the events reach the subscribers in order on another
			// thread, or on the tray's UI thread once it connected, so a window that waits on the
			// host can still take them.
			events.MessageArrived += (message, force) => Relay(() => OnMessageArrived(message, force));
			events.DriveStatusChanged += (id, status) => Relay(() => OnDriveStatusChanged(id, status));
			events.AttachClient(server);
			m_server = server;
			m_events = events;
		}
	}

	public void DisconnectFromRemote()
	{
		lock (m_sync)
		{
			if (m_server == null)
			{
				return;
			}
			try
			{
				m_server.MessageArrived -= m_events.LocallyHandleMessageArrived;
				m_server.DriveStatusChanged -= m_events.LocallyHandleDriveStatusChanged;
			}
			catch (RemotingException)
			{
			}
			catch (System.Net.Sockets.SocketException)
			{
			}
			m_server = null;
			m_events = null;
		}
	}

	private IRemoteServer Server
	{
		get
		{
			ConnectToRemote();
			return m_server;
		}
	}

	public MappedDriveInfo GetMappedDriveInfo(string driveSettingsId)
	{
		return Server.GetDriveStatus(driveSettingsId);
	}

	public MappedDriveInfo GetDriveInfo(string driveSettingsId)
	{
		return GetMappedDriveInfo(driveSettingsId);
	}

	public void MountMappedDrive(string driveSettingsId)
	{
		Server.MountDrive(AppContext.SettingsFolder, driveSettingsId);
	}

	public void Mount(string driveSettingsId)
	{
		MountMappedDrive(driveSettingsId);
	}

	public void RequestToMount(string driveSettingsId)
	{
		MountMappedDrive(driveSettingsId);
	}

	/// <summary>
	/// Unmounts and mounts again, so changed settings take effect.
	/// </summary>
	public void RequestToRemount(string driveSettingsId)
	{
		UnmountMappedDrive(driveSettingsId);
		MountMappedDrive(driveSettingsId);
	}

	public void UnmountMappedDrive(string driveSettingsId)
	{
		Server.UnmountDrive(driveSettingsId);
	}

	public void Unmount(string driveSettingsId)
	{
		UnmountMappedDrive(driveSettingsId);
	}

	public TrafficDetails GetTrafficDetails()
	{
		return Server.GetTrafficDetails();
	}

	public void ResetStatistics()
	{
		Server.ResetTrafficDetails();
	}

	public void RemoveDriveFromConfig(Settings account, MappedDrives mappedDrives)
	{
		Server.RemoveMappedDriveByAccount(account, mappedDrives);
	}

	/// <summary>
	/// Shows a message to this process's listeners as if the host had sent it.
	/// </summary>
	public void ShowNotifyMessage(AlarmMessage message, bool forceMessage)
	{
		OnMessageArrived(message, forceMessage);
	}

	public void a(AlarmMessage message, bool forceMessage)
	{
		ShowNotifyMessage(message, forceMessage);
	}

	/// <summary>
	/// Asks the host for the status of every mapped drive and raises DriveStatusChanged for each.
	/// </summary>
	public void UpdateDriveStatuses()
	{
		foreach (MappedDriveSettings drive in AppContext.MappedDriveSettings.MappedDriveCollection)
		{
			OnDriveStatusChanged(drive.ID, GetMappedDriveInfo(drive.ID).DriveStatus);
		}
	}

	private void Relay(Action raise)
	{
		lock (m_sync)
		{
			m_relay = m_relay.ContinueWith(t => Raise(raise));
		}
	}

	/// <summary>
	/// Raises an event on the thread of the tray's synchronization context, if it connected.
	/// </summary>
	private void Raise(Action raise)
	{
		SynchronizationContext context = m_context;
		if (context == null)
		{
			raise();
			return;
		}
		context.Post(state => raise(), null);
	}

	private void OnMessageArrived(AlarmMessage message, bool forceMessage)
	{
		var handler = MessageArrived;
		if (handler != null)
		{
			handler(message, forceMessage);
		}
	}

	private void OnDriveStatusChanged(string driveSettingsId, DriveStatus status)
	{
		var handler = DriveStatusChanged;
		if (handler != null)
		{
			handler(driveSettingsId, status);
		}
	}

	/// <summary>
	/// A client channel that also listens, so the host can call the events proxy back.
	/// </summary>
	private static void RegisterClientChannel()
	{
		if (s_channel != null)
		{
			return;
		}
		var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
		var clientProvider = new BinaryClientFormatterSinkProvider();
		IDictionary properties = new Hashtable();
		properties["name"] = AppContext.ServerPortName + "_client_" + Guid.NewGuid().ToString("N");
		if (ServiceSettings.Load(AppContext.OptionsFilePath).ChannelType == "tcp")
		{
			properties["port"] = 0;
			properties["bindTo"] = "127.0.0.1";
			s_channel = new TcpChannel(properties, clientProvider, serverProvider);
		}
		else
		{
			properties["portName"] = properties["name"];
			s_channel = new IpcChannel(properties, clientProvider, serverProvider);
		}
		ChannelServices.RegisterChannel(s_channel, false);
	}
}
