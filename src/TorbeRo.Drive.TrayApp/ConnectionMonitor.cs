using System;
using System.Windows.Forms;
using TorbeRo.Drive.Remote;

/// <summary>
/// Watches the host's traffic: active while the bytes moved keep changing. Polls on the thread
/// that first uses it (the tray's UI thread), so its event is raised there.
/// </summary>
internal class ConnectionMonitor
{
    private static ConnectionMonitor s_instance;
    private readonly Timer m_timer = new Timer { Interval = 1000 };
    private long m_lastBytes = -1;

    public event EventHandler ActivityChanged;

    public static ConnectionMonitor Instance
    {
        get { return s_instance ?? (s_instance = new ConnectionMonitor()); }
    }

    public bool IsActive { get; private set; }

    private ConnectionMonitor()
    {
        m_timer.Tick += OnTick;
        m_timer.Start();
    }

    private void OnTick(object sender, EventArgs e)
    {
        bool active = false;
        if (AlarmDispatcher.Instance.UserLogged())
        {
            try
            {
                TrafficDetails details = AlarmDispatcher.Instance.GetTrafficDetails();
                long bytes = details.Inbound + details.Outbound;
                active = m_lastBytes >= 0 && bytes != m_lastBytes;
                m_lastBytes = bytes;
            }
            catch (Exception ex)
            {
                Log.LogDebug(ex.Message);
            }
        }
        if (active != IsActive)
        {
            IsActive = active;
            if (ActivityChanged != null)
            {
                ActivityChanged(this, EventArgs.Empty);
            }
        }
    }
}
