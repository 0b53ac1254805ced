using System.IO;
using UnityEngine;

/// <summary>
/// A player's machine at a place: where it died, with its motion then, or the spawn point the
/// server gives it. poo is the player's id.
/// </summary>
internal sealed class PlayerDeathEvent : SerializablePayload
{
    public Vector3 position;
    public Quaternion rotation;
    public int poo;
    public Vector3 velocity;
    public Vector3 angularVelocity;

    public PlayerDeathEvent(Vector3 position, Quaternion rotation, int playerId)
        : this(position, rotation, playerId, Vector3.zero, Vector3.zero)
    {
    }

    public PlayerDeathEvent(Vector3 position, Quaternion rotation, int playerId, Vector3 velocity, Vector3 angularVelocity)
    {
        this.position = position;
        this.rotation = rotation;
        poo = playerId;
        this.velocity = velocity;
        this.angularVelocity = angularVelocity;
    }

    public PlayerDeathEvent(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// Wire layout: int32 player id, then position, rotation (x, y, z, w), velocity and angular
    /// velocity as 32-bit floats, 56 bytes in all.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(poo);
                PayloadWriter.Write(writer, position);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write(rotation.w);
                PayloadWriter.Write(writer, velocity);
                PayloadWriter.Write(writer, angularVelocity);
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
                poo = reader.ReadInt32();
                position = PayloadWriter.ReadVector3(reader);
                rotation = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                velocity = PayloadWriter.ReadVector3(reader);
                angularVelocity = PayloadWriter.ReadVector3(reader);
            }
        }
    }
}
