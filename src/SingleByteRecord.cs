/*
 * Serializes one int as a single byte and reads it back as a value from 0 to 255.
 */
using System.IO;

internal sealed class SingleByteRecord : SerializablePayload
{
	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// The byte cast keeps only the low eight bits, so 300 is written as 44 and the
				// default -1 as 255.
				binaryWriter.Write((byte)this.Value);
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
				this.Value = (int)binaryReader.ReadByte();
			}
		}
	}

	public SingleByteRecord(int value)
	{
		this.Value = value;
	}

	public SingleByteRecord(byte[] data) : base(data)
	{
	}

	public int Value = -1;
}
