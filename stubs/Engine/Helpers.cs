// Stands in for the maker's base helpers (paths, streams, files, timers, progress) used by the engine.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Threading;

public static class PathBuilder
{
    public static string Combine(string path1, string path2)
    {
        return Path.Combine(path1, path2);
    }

    public static string GetDirectoryName(string path)
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>Joins a drive path ("\" separated) and a name.</summary>
    public static string a(string folder, string name)
    {
        if (string.IsNullOrEmpty(folder))
        {
            return "\\" + name;
        }
        return folder.EndsWith("\\") ? folder + name : folder + "\\" + name;
    }
}

public static class PathSplitter
{
    /// <summary>The parent part of a path.</summary>
    public static string A(string path, char delimiter)
    {
        return DirectoryAccess.GetParentPath(path, delimiter);
    }

    /// <summary>The last segment of a path.</summary>
    public static string B(string path, char delimiter)
    {
        return GetLastSegment(path, delimiter);
    }

    public static string GetLastSegment(string path, char delimiter)
    {
        string trimmed = path.TrimEnd(delimiter);
        return trimmed.Substring(trimmed.LastIndexOf(delimiter) + 1);
    }
}

public static class DirectoryAccess
{
    /// <summary>The path up to its last segment; the root is its own parent.</summary>
    public static string GetParentPath(string path, char delimiter)
    {
        string trimmed = path.TrimEnd(delimiter);
        int index = trimmed.LastIndexOf(delimiter);
        if (index < 0)
        {
            return string.Empty;
        }
        return index == 0 ? delimiter.ToString() : trimmed.Substring(0, index);
    }

    /// <summary>Re-roots a path from under oldRoot to under newRoot.</summary>
    public static string ResolveRelativePath(string path, string oldRoot, string newRoot, char delimiter)
    {
        string oldPrefix = oldRoot.TrimEnd(delimiter);
        string rest = path.Substring(Math.Min(oldPrefix.Length, path.Length)).TrimStart(delimiter);
        return newRoot.TrimEnd(delimiter) + delimiter + rest;
    }

    public static DirectorySecurity GetDefaultDirectorySecurity()
    {
        return new DirectorySecurity();
    }
}

/// <summary>File guards for callers outside TorbeRo.Client; the settings-file guard is TorbeRo.Client.FileHelper.</summary>
public static class FileHelper
{
    public static void SafeFileEnter(string fileName)
    {
        TorbeRo.Client.FileHelper.SafeFileEnter(fileName);
    }

    public static void SafeFileExit(string fileName)
    {
        TorbeRo.Client.FileHelper.SafeFileExit(fileName);
    }

    public static void SuspendWritingToFile(string fileName)
    {
        TorbeRo.Client.FileHelper.SuspendWritingToFile(fileName);
    }

    public static void RestoreWritingToFile(string fileName)
    {
        TorbeRo.Client.FileHelper.RestoreWritingToFile(fileName);
    }

    public static void ResetAttributes(string fileName)
    {
        File.SetAttributes(fileName, FileAttributes.Normal);
    }

    /// <summary>Lets go of a file taken with SafeFileEnter.</summary>
    public static void ReleaseFile(string fileName)
    {
        TorbeRo.Client.FileHelper.SafeFileExit(fileName);
    }

    public static Mutex GetFileAccess(string fileName)
    {
        return new Mutex(false, "file-" + fileName.Replace(Path.DirectorySeparatorChar, '_').Replace(':', '_'));
    }

    public static void WaitForAccess(Mutex access)
    {
        access.WaitOne();
    }

    public static void FreeFileAccess(Mutex access)
    {
        access.ReleaseMutex();
        access.Dispose();
    }
}

public static class FileTimes
{
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static DateTime GetFileLastWriteTime(string path)
    {
        return File.GetLastWriteTime(path);
    }
}

public static class StreamHelper
{
    /// <summary>Copies a stream to another, stopping when the command is cancelled.</summary>
    public static void A(Stream source, Stream target, CancelNotifierAdapter cancel)
    {
        byte[] buffer = new byte[65536];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            if (cancel != null)
            {
                cancel.ThrowIfCancelled();
            }
            target.Write(buffer, 0, read);
        }
    }

    /// <summary>Reads until count bytes or the end of the stream; returns the bytes read.</summary>
    public static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
    {
        int total = 0;
        while (total < count)
        {
            int read = stream.Read(buffer, offset + total, count - total);
            if (read <= 0)
            {
                break;
            }
            total += read;
        }
        return total;
    }
}

public static class OsInfo
{
    public static ProcessorArchitecture GetProcessorArchitecture()
    {
        return Environment.Is64BitProcess ? ProcessorArchitecture.Amd64 : ProcessorArchitecture.X86;
    }
}

public class ProgressEventArgs : EventArgs
{
    public ProgressEventArgs(long value)
    {
        this.Value = value;
    }

    public long Value { get; private set; }
}

/// <summary>Counts and times the calls run through it: total, succeeded, failed.</summary>
public class ThreadSafeTimer
{
    private readonly string name;
    private readonly bool catchErrors;
    private readonly Stopwatch age = Stopwatch.StartNew();
    private long total;
    private long succeeded;
    private long failed;

    public ThreadSafeTimer(string name, bool catchErrors)
    {
        this.name = name;
        this.catchErrors = catchErrors;
    }

    public void Execute(Action action)
    {
        Interlocked.Increment(ref this.total);
        try
        {
            action();
            Interlocked.Increment(ref this.succeeded);
        }
        catch (Exception)
        {
            Interlocked.Increment(ref this.failed);
            if (!this.catchErrors)
            {
                throw;
            }
        }
    }

    public string GetName()
    {
        return this.name;
    }

    /// <summary>Calls run.</summary>
    public long GetFreeBytes()
    {
        return Interlocked.Read(ref this.total);
    }

    /// <summary>Calls that succeeded.</summary>
    public long GetTotalBytes()
    {
        return Interlocked.Read(ref this.succeeded);
    }

    /// <summary>Calls that failed.</summary>
    public long GetUsedBytes()
    {
        return Interlocked.Read(ref this.failed);
    }

    public TimeSpan GetAge()
    {
        return this.age.Elapsed;
    }
}

public class OperationTimer
{
    public static readonly OperationTimer NullInstance = new OperationTimer(string.Empty);

    private readonly string name;

    public OperationTimer(string name)
    {
        this.name = name;
    }

    public string GetName()
    {
        return this.name;
    }
}
