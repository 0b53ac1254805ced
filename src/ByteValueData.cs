using System;
using System.IO;

internal sealed class ByteValueData : SerializablePayload
{
	private int value;

	public ByteValueData(int a)
	{
		SetValue(a);
	}

	public ByteValueData(byte[] data)
		: base(data)
	{
	}

	/// <summary>
	/// Writes a single byte. Values outside 0 to 255 keep only their low 8 bits, so 300 round-trips
	/// as 44.
	/// </summary>
	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((byte)GetValue());
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream input = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				// Reads only the first byte and ignores the rest. An empty array throws
				// EndOfStreamException.
				SetValue(Convert.ToInt32(binaryReader.ReadByte()));
			}
		}
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
	}
}
