/*
 * Holds a byte stream as a list of segments, sorted by offset and contiguous from 0, with the
 * total size capped by the constructor argument. Write appends, overwrites in place or rebuilds
 * the tail, and Read copies across consecutive segments. Both locate the segment holding an offset
 * through Index, a binary search driven by Segment.CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class SegmentBuffer
{
	public SegmentBuffer(int blockSize)
	{
		if (blockSize <= 0) throw new ArgumentOutOfRangeException("blockSize", App.Strings.StringTable.Text374);
		this.blockSize = blockSize;
	}

	public void Clear()
	{
		this.blocks.Clear();
	}

	/// <summary>
	/// Recomputes size from the segments first, so a gap or overlap throws here instead of
	/// returning a wrong length.
	/// </summary>
	public int GetLength()
	{
		Calc();
		return this.size;
	}

	public int Write(long pos, byte[] data, int start, int length)
	{
		if (pos < 0) throw new ArgumentOutOfRangeException("pos");
		if (data == null) throw new ArgumentNullException("data");
		if (length < 0) throw new ArgumentOutOfRangeException("length");
		if (start < 0) throw new ArgumentOutOfRangeException("start");

		long curOffset = pos;
		// Room is measured against size, not pos. A full buffer returns 0, and otherwise the write
		// is cut to the remaining room.
		var spaceAvailable = this.blockSize - this.size;
		if (spaceAvailable <= 0)
			return 0;

		var bytesToWrite = Math.Min(length, spaceAvailable);

		if (curOffset == this.size)
		{
			var bytes = new byte[bytesToWrite];
			Buffer.BlockCopy(data, start, bytes, 0, bytesToWrite);    
			this.blocks.Add(new Segment(curOffset, bytes));
			this.size += bytesToWrite;
			return bytesToWrite;
		}
		// A write starting beyond size falls through and returns 0, so no gap can be created.
		if (curOffset < this.size)
		{
			var blockIndex = Index(curOffset);
			if (blockIndex < 0 || blockIndex == this.blocks.Count)
			{
				throw new IndexOutOfRangeException("blockIndex tells me there's no such block");
			}

			var curBlock = this.blocks[blockIndex];

			int pos1 = (int)(curOffset - curBlock.Offset);
			// A write that fits inside the found segment changes its bytes in place and leaves
			// size unchanged.
			if (pos1 + bytesToWrite <= curBlock.Length)
			{
				Buffer.BlockCopy(data, start, curBlock.Data, pos1, bytesToWrite);
				return bytesToWrite;
			}

			// A write crossing the segment's end drops this and every later segment, so the buffer
			// ends where the write ends.
			if (pos == curBlock.Offset)
			{
				var bytes = new byte[bytesToWrite];
				Buffer.BlockCopy(data, start, bytes, 0, bytesToWrite);
				this.blocks.RemoveRange(blockIndex, this.blocks.Count - blockIndex);
				this.blocks.Add(new Segment(curOffset, bytes));
				this.size = (int)(pos + bytesToWrite);
				return bytes.Length;
			}
			if (curBlock.Offset < pos)
			{
				// Example: two segments at 0 and 100, each 100 bytes, size 200. Writing 80 bytes
				// at 150 keeps 50 old bytes and builds a 130-byte segment at 100, and size becomes
				// 230.
				var affectedDataStart = (int)(pos - curBlock.Offset);

				var bytes = new byte[affectedDataStart + bytesToWrite];
				Buffer.BlockCopy(curBlock.Data, 0, bytes, 0, affectedDataStart);
				Buffer.BlockCopy(data, start, bytes, affectedDataStart, bytesToWrite);

				this.blocks.RemoveRange(blockIndex, this.blocks.Count - blockIndex);
				this.blocks.Add(new Segment(curBlock.Offset, bytes));
				this.size = (int)(pos + bytesToWrite);
				return bytesToWrite;
			}

			throw new ArgumentException("You've got issues with index calculation; please tell me what's happening");
		}
		return 0;
	}

	public int Read(long pos, byte[] buffer, int start, int length)
	{
		if (pos >= this.size) 
			return 0;

		var offset = pos;
		var blockIndex = Index(offset);
		if (blockIndex < 0 || blockIndex == this.blocks.Count)
		{
			throw new IndexOutOfRangeException(string.Format("No block found at offset {0}", offset));
		}

		var left = length;
		var bufferOffset = start;

		// Only the first segment is read from mid-way; pos1 is then reset to 0, which relies on
		// the segments being contiguous.
		int pos1 = (int)(offset - this.blocks[blockIndex].Offset);

		for (int i = blockIndex; i < this.blocks.Count; i++)
		{
			if (left == 0)
				break;

			var curBlock = this.blocks[i];

			var bytesRead = Math.Min(curBlock.Length - pos1, left);
			Buffer.BlockCopy(curBlock.Data, pos1, buffer, bufferOffset, bytesRead);

			left -= bytesRead;
			bufferOffset += bytesRead;
			pos1 = 0;
		}

		// Returns fewer bytes than requested when the segments run out first.
		return length - left;
	}

	private int Index(long offset)
	{
		if (offset < 0)
			return -1;

		if (this.blocks.Count == 0)
			return -1;

		// A zero-length probe makes BinarySearch return the segment covering offset, or a negative
		// value when none does.
		var curBlock = new Segment(offset, new byte[0]);
		var index = this.blocks.BinarySearch(curBlock);
		return index;
	}

	/// <summary>
	/// The constructor always replaces this initializer; Write treats the value as the cap on total
	/// bytes.
	/// </summary>
	readonly int blockSize = 65536;
	int size;
	List<Segment> blocks = new List<Segment>();

	private void Calc(bool strict = true)
	{
		int size = 0;
		long curPos = 0;

		foreach (var curBlock in this.blocks)
		{
			if (strict && curBlock.Offset != curPos)
				throw new ApplicationException("One of the blocks has not started where it should be. First there's a gap, or there's an opverlap");

			curPos += curBlock.Length;
			size += curBlock.Length;
		}

		this.size = size;
	}

	class Segment : IComparable<Segment>
	{
		public Segment(long start, byte[] bytes)
		{
			if (start < 0)
				throw new ArgumentOutOfRangeException("start");

			if (bytes == null)
				throw new ArgumentNullException("bytes");

			Offset = start;
			Data = bytes;
		}

		public long Offset {get; private set;}
		public byte[] Data { get; private set;}

		public int Length 
		{
			get { return Data.Length; }
		}

		/// <summary>
		/// Returns 0 when obj.Offset falls inside this segment. For example, a segment at 100 of
		/// length 100 against a probe at 150 returns 0.
		/// </summary>
		public int CompareTo(Segment obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			if (this.Offset > obj.Offset) return 1;
			if (this.Offset + this.Length <= obj.Offset) return -1;
			return 0;
		}

		public override string ToString()
		{
			return string.Format("{0}, size: {1}", this.Offset, this.Length);
		}
	}
}
