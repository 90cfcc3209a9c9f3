/*
 * Tracks the backing service's state for the UI and lets callers start, stop and restart it. A
 * single shared monitor is chosen from the desktop configuration on the first GetInstance call. It
 * polls the status every five seconds on a timer and raises the stopped or started handlers only
 * when the status changes to Stopped or Running. ProcessServiceMonitor replaces the Windows
 * service with a directly launched process, judging status by whether a process with the
 * executable's name exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;
using Localization;

public partial class ServiceMonitor
{
	private Timer m_serviceStatusTimer;

	private ServiceControllerStatus m_previousServiceStatus = ServiceControllerStatus.Stopped;
	/// <summary>
	/// In seconds; used both for the polling period and as the timeout when waiting for a start or
	/// stop to complete.
	/// </summary>
	private int m_serviceStatusTimerInterval = 5;

	private static ServiceMonitor _instance;

	private EventHandler m_serviceStopped;

	private EventHandler m_serviceStarted;

	protected ServiceMonitor()
	{
		m_serviceStatusTimer = new Timer(m_serviceStatusTimerInterval*1000);
		m_serviceStatusTimer.AutoReset = true;
		m_serviceStatusTimer.Elapsed += OnServiceStatusTick;
		// GetServiceStatus is virtual and runs here before a subclass constructor body, so
		// overrides must not depend on subclass fields.
		m_previousServiceStatus = GetServiceStatus();
		m_serviceStatusTimer.Start();
	}

	public virtual void StartService()
	{
		try
		{
			ServiceController sc = GetService();
			if (sc != null)
			{
				sc.Start();
				// WaitForStatus throws if the service is not running within the interval; the
				// error is logged and rethrown.
				sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, m_serviceStatusTimerInterval));
			}
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry298(), ex);
			throw;
		}
	}

	private ServiceController GetService()
	{
		ServiceController[] controllers;
		try
		{
			controllers = ServiceController.GetServices();

			foreach (ServiceController controller in controllers)
			{
				if (controller.DisplayName == AppContext.GetServiceDisplayName())
				{
					return controller;
				}
			}
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry299(), ex);
		}
		return null;
	}

	public virtual ServiceControllerStatus GetServiceStatus()
	{
		ServiceController sc = GetService();
		if (sc != null)
		{
			return sc.Status;
		}
		// When the service cannot be found, the last known status is returned, so a tick reports
		// no change.
		return m_previousServiceStatus;
	}

	public virtual void StopService()
	{
		try
		{
			AppLogger.Info3(StringTable.Entry296());
			ServiceController sc = GetService();
			if (sc != null)
			{
				sc.Stop();
				sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, m_serviceStatusTimerInterval));
			}
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry297(), ex);
			throw;
		}
	}

	public void RestartService()
	{
		StopService();
		StartService();
		// Forces a notification: had the status stayed Running through the restart, the tick would
		// see no change; resetting to Stopped makes a Running result raise the started handlers.
		m_previousServiceStatus = ServiceControllerStatus.Stopped;
		OnServiceStatusTick(null, null);
	}

	public void StopMonitoring()
	{
		m_serviceStatusTimer.Stop();
	}

	public void ResumeMonitoring()
	{
		// ContinuePending is never stored by the tick, so the immediate tick reports the current
		// Stopped or Running state.
		m_previousServiceStatus = ServiceControllerStatus.ContinuePending;
		OnServiceStatusTick(null, null);
		m_serviceStatusTimer.Start();
	}

	protected void OnStopped()
	{
		if (m_serviceStopped != null)
		{
			m_serviceStopped(this, EventArgs.Empty);
		}
	}

	private void OnServiceStarted()
	{
		if (m_serviceStarted != null)
		{
			m_serviceStarted(this, EventArgs.Empty);
		}
	}

	private void OnServiceStatusTick(object sender, ElapsedEventArgs e)
	{
		ServiceControllerStatus status = GetServiceStatus();

		if (status == m_previousServiceStatus)
			return;

		// Only Stopped and Running are recorded; pending states leave the previous value, so
		// Running, then StopPending, then Stopped raises a single stopped event.
		if (status == ServiceControllerStatus.Stopped)
		{
			m_previousServiceStatus = status;
			OnStopped();
		}
		else if (status == ServiceControllerStatus.Running)
		{
			m_previousServiceStatus = status;
			OnServiceStarted();
		}
	}

	public static ServiceMonitor GetInstance()
	{
		ServiceMonitor s = _instance;
		if (s == null)
		{
			// The instance is created on first use and cached; later calls ignore configuration
			// changes.
			s = AppContext.GetDesktopConfig().ActiveDirectoryGateway == false
				? new ServiceMonitor()
				: new ProcessServiceMonitor();
			_instance = s;
		}
		return s;
	}

	public void AddStopped(EventHandler handler)
	{
		m_serviceStopped += handler;
	}

	public void RemoveStopped(EventHandler handler)
	{
		m_serviceStopped -= handler;
	}

	public void AddRunning(EventHandler handler)
	{
		m_serviceStarted += handler;
	}

	public void RemoveRunning(EventHandler handler)
	{
		m_serviceStarted -= handler;
	}
}

internal class ProcessServiceMonitor : ServiceMonitor
{
	private readonly Process _process;

	public ProcessServiceMonitor()
	{
		string assemblyFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		string driverPath = Path.Combine(assemblyFilePath, AppContext.GetServiceExecutablePath());

		AppLogger.Info3(StringTable.Entry300() + driverPath);

		var processStartInfo = new ProcessStartInfo(driverPath, StringTable.Entry301())
		                       {
			                       WindowStyle = ProcessWindowStyle.Hidden
		                       };

		_process = new Process();
		_process.EnableRaisingEvents = true;
		_process.Exited += OnGatewayExited;
		_process.StartInfo = processStartInfo;
	}

	public override ServiceControllerStatus GetServiceStatus()
	{
		Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(AppContext.GetServiceExecutablePath()));
		if (processes.Length > 0)
			return ServiceControllerStatus.Running;
		return ServiceControllerStatus.Stopped;
	}

	public override void StartService()
	{
		try
		{
			// Failures to launch are logged and swallowed, unlike the base version, which
			// rethrows.
			_process.Start();
		}
		catch (Exception exception)
		{
			AppLogger.Error2(StringTable.Entry302(), exception);
		}
	}

	public override void StopService()
	{
		try
		{
			AppLogger.Info3(StringTable.Entry296());
			// Every process with the executable's name is killed, not only one started by this
			// monitor.
			foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(AppContext.GetServiceExecutablePath())))
			{
				if (!p.HasExited)
				{
					p.Kill();
					p.WaitForExit();
				}
			}
		}
		catch (Exception ex)
		{
			AppLogger.Error2(StringTable.Entry297(), ex);
			throw;
		}
	}

	void OnGatewayExited(object sender, EventArgs e)
	{
		OnStopped();
	}
}
