using System;
using System.IO;

/// <summary>
/// Keeps a second host with the same lock name from running: the first one holds a lock on a
/// file named after the lock in the temporary folder until it is disposed.
/// </summary>
internal sealed class InstanceLock : IDisposable
{
    private FileStream stream;

    private InstanceLock(FileStream stream)
    {
        this.stream = stream;
    }

    public static InstanceLock Create(string name, out bool alreadyRunning, bool initiallyOwned)
    {
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c, '_');
        }
        FileStream stream = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        alreadyRunning = false;
        if (initiallyOwned)
        {
            try
            {
                stream.Lock(0, 1);
            }
            catch (IOException)
            {
                alreadyRunning = true;
                stream.Dispose();
                return new InstanceLock(null);
            }
        }
        return new InstanceLock(stream);
    }

    public void Dispose()
    {
        if (stream != null)
        {
            stream.Dispose();
            stream = null;
        }
    }
}
