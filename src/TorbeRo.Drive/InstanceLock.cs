using System;
using System.Threading;

/// <summary>
/// A named mutex that lets one copy of a program run per name. Under Mono named mutexes are not
/// shared between processes, so there it guards nothing.
/// </summary>
public static class InstanceLock
{
	/// <summary>
	/// Takes the lock; alreadyRunning tells that another copy holds it. global makes the name
	/// machine-wide (all sessions) instead of per session. Dispose releases it.
	/// </summary>
	public static IDisposable Create(string name, out bool alreadyRunning, bool global)
	{
		bool createdNew;
		var mutex = new Mutex(true, (global ? "Global\\" : "Local\\") + name, out createdNew);
		alreadyRunning = !createdNew;
		return mutex;
	}
}
