/*
 * Serializes a count as one byte followed by a stamp as a four-byte unsigned int, five bytes in
 * all.
 */
using System;
using System.IO;

internal sealed class IdStampRecord : SerializablePayload
{
	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(Convert.ToByte(this.GetCount()));
				// BinaryWriter writes the uint little-endian, so count 2 and stamp 1 give 02 01 00
				// 00 00. A count outside 0 to 255 makes Convert.ToByte throw.
				binaryWriter.Write(this.GetStamp());
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Fields are read in the order they were written; fewer than five bytes make the
				// reads throw EndOfStreamException.
				this.SetCount(Convert.ToInt32(binaryReader.ReadByte()));
				this.SetStamp(binaryReader.ReadUInt32());
			}
		}
	}

	public int GetCount()
	{
		return this.count;
	}

	public IdStampRecord(int count, uint stamp)
	{
		this.SetCount(count);
		this.SetStamp(stamp);
	}

	public IdStampRecord(byte[] data) : base(data)
	{
	}

	private void SetCount(int value)
	{
		this.count = value;
	}

	public uint GetStamp()
	{
		return this.stamp;
	}

	private void SetStamp(uint value)
	{
		this.stamp = value;
	}

	private int count;

	private uint stamp;
}
