/// <summary>
/// The members the tray program calls.
/// </summary>
public partial class ServiceMonitor
{
	/// <summary>
	/// Checks the service now instead of at the next tick.
	/// </summary>
	public void RefreshStatus()
	{
		OnServiceStatusTick(null, null);
	}

	/// <summary>
	/// Starts the stopped service, which mounts its drives with an empty memory cache.
	/// </summary>
	public void ReleaseRamCache()
	{
		StartService();
	}

	/// <summary>
	/// The monitor reads the service through the service controller and keeps no registry key
	/// open, so there is nothing to close.
	/// </summary>
	public void CloseRegistryKey()
	{
	}
}

/// <summary>
/// The tray's stop of the settings facade's background work: the service polling. Kept beside
/// the monitor so the facade does not depend on the UI part.
/// </summary>
public partial class AppContext
{
	public static void StopWorkers()
	{
		ServiceMonitor.GetInstance().StopMonitoring();
	}
}
