using System.IO;
using UnityEngine;

/// <summary>
/// A shot leaving a weapon, as the other players' clients replay it: where from, which way, the
/// shooter's machine and the weapon (its cube's cell).
/// </summary>
internal sealed class FireEffectData : SerializablePayload
{
    public Vector3 Origin;
    public Vector3 Direction;
    public int ShooterId;
    public Byte3 WeaponPosition;

    /// <summary>
    /// Left empty for a sender, which fills it through Set.
    /// </summary>
    public FireEffectData()
    {
    }

    public FireEffectData(byte[] data) : base(data)
    {
    }

    public void Set(Vector3 origin, Vector3 direction, int shooterId, Byte3 weaponPosition)
    {
        Origin = origin;
        Direction = direction;
        ShooterId = shooterId;
        WeaponPosition = weaponPosition;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Write order is the wire layout: origin, direction, int32 shooter id, cell.
                // Deserialize must read in this same order.
                PayloadWriter.Write(writer, Origin);
                PayloadWriter.Write(writer, Direction);
                writer.Write(ShooterId);
                PayloadWriter.Write(writer, WeaponPosition);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // Data that runs short throws at the missing field; fields read before it keep their new
        // values.
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            Origin = PayloadWriter.ReadVector3(reader);
            Direction = PayloadWriter.ReadVector3(reader);
            ShooterId = reader.ReadInt32();
            WeaponPosition = PayloadWriter.ReadByte3(reader);
        }
    }
}
