using System;
using System.IO;

internal sealed class XorEncryptedStream : Stream
{
	private readonly int key;

	private Stream innerStream;

	public override bool CanRead
	{
		get
		{
			return GetInnerStream().CanRead;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return GetInnerStream().CanSeek;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return GetInnerStream().CanWrite;
		}
	}

	public override void Flush()
	{
		GetInnerStream().Flush();
	}

	public override long Length
	{
		get
		{
			return GetInnerStream().Length;
		}
	}

	public override long Position
	{
		get
		{
			return GetInnerStream().Position;
		}
		set
		{
			GetInnerStream().Position = value;
		}
	}

	public XorEncryptedStream(Stream stream, int xorKey)
	{
		SetInnerStream(stream);
		key = xorKey;
	}

	public Stream GetInnerStream()
	{
		return innerStream;
	}

	private void SetInnerStream(Stream stream)
	{
		innerStream = stream;
	}

	private byte XorByte(byte value, long position)
	{
		// The mask is the low byte of key OR position, not XOR. For example, key 0x0F at position
		// 0x30 gives mask 0x3F. Bits set in the key stay set at every position.
		byte mask = (byte)((long)(uint)key | position);
		return (byte)(value ^ mask);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		byte[] array = new byte[count];
		Buffer.BlockCopy(buffer, offset, array, 0, count);
		// Position is read before the inner write, because the write advances it.
		long position = Position;
		for (int i = 0; i < count; i++)
		{
			array[i] = XorByte(array[i], position + i);
		}
		GetInnerStream().Write(array, 0, count);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		long position = Position;
		byte[] array = new byte[count];
		// Only the bytes actually read are decoded. A short read leaves the rest of buffer
		// untouched.
		int num = GetInnerStream().Read(array, 0, count);
		for (int i = 0; i < num; i++)
		{
			buffer[i + offset] = XorByte(array[i], position + i);
		}
		return num;
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		return GetInnerStream().Seek(offset, origin);
	}

	public override void SetLength(long value)
	{
		GetInnerStream().SetLength(value);
	}
}
