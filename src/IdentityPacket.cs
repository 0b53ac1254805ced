/*
 * Payload carrying an id, a level and a flags word, written and read in one fixed binary layout;
 * the public Apply and Update methods only forward to the private setters.
 */
using System;
using System.IO;

internal sealed class IdentityPacket : SerializablePayload
{
	private int _id;
	private int _level;
	private uint _flags;

	public IdentityPacket(int id)
	{
		SetId(id);
	}

	public IdentityPacket(byte[] data) : base(data)
	{}

	public int GetId()
	{
		return _id;
	}

	private void SetId(int id)
	{
		_id = id;
	}

	public int GetLevel()
	{
		return _level;
	}

	private void SetLevel(int level)
	{
		_level = level;
	}

	public uint GetFlags()
	{
		return _flags;
	}

	private void SetFlags(uint flags)
	{
		_flags = flags;
	}

	public void UpdateFlags(uint flags)
	{
		SetFlags(flags);
	}

	public void ApplyId(int id)
	{
		SetId(id);
	}

	public void ApplyLevel(int level)
	{
		SetLevel(level);
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(GetId());
				// The level is stored as one byte, so the packet is 9 bytes (4 for id, 1 for
				// level, 4 for flags); a level outside 0 to 255 makes Convert.ToByte throw
				// OverflowException.
				writer.Write(Convert.ToByte(GetLevel()));
				writer.Write(GetFlags());
				return stream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				SetId(reader.ReadInt32());
				SetLevel(Convert.ToInt32(reader.ReadByte()));
				SetFlags(reader.ReadUInt32());
			}
		}
	}
}
