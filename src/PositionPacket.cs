/*
 * Payload that sends one position as three compressed components using the machine-position
 * compression mode, and rebuilds the Vector3 on receipt.
 */
using System.IO;
using PlayerIOClient;
using Svelto.Command;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

#region Platoon Mate Entity Extendable Data
#endregion  //Platoon Mate Entity

#region Messages

internal sealed class PositionPacket : SerializablePayload
{
	public Vector3 position;

	public PositionPacket(Vector3 position)
	{
		this.position = position;
	}

	public PositionPacket(byte[] data) : base(data)
	{}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// Serialize and Deserialize must use the same compression type, or the decoded
				// position will not match the sent one.
				DataCompressor.V3Compressed compressed = DataCompressor.CompressVector3(position, DataCompressor.CompressionType.MachinePosition);
				writer.Write(compressed.x);
				writer.Write(compressed.y);
				writer.Write(compressed.z);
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
				// The reader expects x, y and z as three 16-bit integers in that order, six bytes
				// in all, so the writer's component types must match.
				DataCompressor.V3Compressed compressed = new DataCompressor.V3Compressed();
				compressed.x = reader.ReadInt16();
				compressed.y = reader.ReadInt16();
				compressed.z = reader.ReadInt16();
				position = DataCompressor.DecompressVector3(compressed, DataCompressor.CompressionType.MachinePosition);
			}
		}
	}
}

#endregion  //Messages

#region Commands
#endregion  //Commands
