using System;
using System.IO;

/// <summary>
/// Lets one copy of a program run per lock name: the first one holds a lock on a file named after
/// the lock in the temporary folder until it is disposed. (Named mutexes are not shared between
/// processes under Mono.)
/// </summary>
public sealed class InstanceLock : IDisposable
{
	private FileStream m_stream;

	private InstanceLock(FileStream stream)
	{
		m_stream = stream;
	}

	/// <summary>
	/// A file lock can't exist unowned, so the lock is held while the result lives whatever
	/// initiallyOwned says; alreadyRunning tells that another copy holds it.
	/// </summary>
	public static InstanceLock Create(string name, out bool alreadyRunning, bool initiallyOwned)
	{
		foreach (char c in Path.GetInvalidFileNameChars())
		{
			name = name.Replace(c, '_');
		}
		var stream = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		try
		{
			stream.Lock(0, 1);
			alreadyRunning = false;
			return new InstanceLock(stream);
		}
		catch (IOException)
		{
			alreadyRunning = true;
			stream.Dispose();
			return new InstanceLock(null);
		}
	}

	public void Dispose()
	{
		if (m_stream != null)
		{
			m_stream.Dispose();
			m_stream = null;
		}
	}
}
