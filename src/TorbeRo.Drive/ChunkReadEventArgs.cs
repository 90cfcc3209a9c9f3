/*
 * Carries one chunk read during a download: the buffer, how many of its bytes are valid and the
 * file offset of the first byte. The constructor rejects a negative offset, a null buffer and a
 * count of zero or less. After that, the values can only be read.
 */
using System;

using App.Strings;

internal class ChunkReadEventArgs : EventArgs
{
    /// <summary>
    /// The array is stored as given. DownloadFileCommand reuses one buffer for every chunk, so
    /// handlers must use the bytes before they return.
    /// </summary>
    private byte[] payload;
    /// <summary>
    /// Only the first count bytes of payload belong to this chunk; the rest may hold data from an
    /// earlier read.
    /// </summary>
    private int count;
    private long offset;

    public byte[] Payload()
    {
        return payload;
    }

    private void Payload(byte[] value)
    {
        payload = value;
    }

    public int Count()
    {
        return count;
    }

    private void Count(int value)
    {
        count = value;
    }

    public long Offset()
    {
        return offset;
    }

    private void Offset(long value)
    {
        offset = value;
    }

    public ChunkReadEventArgs(long offset, byte[] data, int size)
    {
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Text349(), StringTable.Text350());
        }
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.Text351());
        }
        if (size <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Text352(), StringTable.Text353());
        }
        this.Offset(offset);
        this.Payload(data);
        this.Count(size);
    }
}
