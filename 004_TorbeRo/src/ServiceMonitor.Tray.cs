/// <summary>
/// The members the tray program (006) calls.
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
