using System;
using System.Threading;

/// <summary>
/// A named mutex that lets one copy of a program run per name. Under Mono named mutexes are not
/// shared between processes, so there it guards nothing.
/// </summary>
public static class InstanceLock
{
	/// <summary>
	/// alreadyRunning tells that the mutex existed before; disposing it gives the name up.
	/// </summary>
	public static IDisposable Create(string name, out bool alreadyRunning, bool initiallyOwned)
	{
		bool createdNew;
		var mutex = new Mutex(initiallyOwned, name, out createdNew);
		alreadyRunning = !createdNew;
		return mutex;
	}
}
