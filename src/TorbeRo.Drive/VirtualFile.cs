/*
 * Adapts writes for one virtual path onto a CacheFileSystem. Data writes and length changes are
 * forwarded with the stored path, while Flush, Close and SetTimes throw NotSupportedException, so
 * callers must not rely on those three.
 */
using System;

using App.Strings;

internal class VirtualFile : IFileWriter
{
  private CacheFileSystem cacheFileSystem;
  private string fileName;

  public string GetFileName()
  {
    return fileName;
  }

  private void SetFileName(string value)
  {
    fileName = value;
  }

  public VirtualFile(string virtualPath, CacheFileSystem cacheFileSystem)
  {
    // Only the file system is checked for null; the virtual path is stored unchecked.
    if (cacheFileSystem == null)
      throw new ArgumentNullException(StringTable.Text152());
    this.cacheFileSystem = cacheFileSystem;
    SetFileName(virtualPath);
  }

  public void WriteData(byte[] data, int bytesNeedToWrite, long position)
  {
    cacheFileSystem.WriteFile(GetFileName(), data, bytesNeedToWrite, position);
  }

  public void SetLength(long length)
  {
    cacheFileSystem.SetFileLength(GetFileName(), length);
  }

  public void Flush()
  {
    throw new NotSupportedException();
  }

  public void Close()
  {
    throw new NotSupportedException();
  }

  public void SetTimes(TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes attributes, DateTime creationTime, DateTime lastAccessTime, DateTime lastWriteTime)
  {
    throw new NotSupportedException();
  }
}
