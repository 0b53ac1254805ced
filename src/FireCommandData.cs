using System.IO;
using UnityEngine;

/// <summary>
/// Where a shot that damaged nothing ended, as the other players' clients replay it: the shooter's
/// machine and weapon (its cube's cell), the point and the surface's normal, whether the shot hit
/// or burst there (HitTarget), whether it struck the shooter itself or a shield (HitGround), and
/// the kind of target there.
/// </summary>
internal sealed class FireCommandData : SerializablePayload
{
    public int ShooterId;
    public Byte3 WeaponPosition;
    public Vector3 HitPoint;
    public Vector3 HitNormal;
    public bool HitTarget;
    public bool HitGround;
    public TargetType HitTargetType;

    public FireCommandData()
    {
    }

    public FireCommandData(byte[] data) : base(data)
    {
    }

    public void Set(int shooterId, Byte3 weaponPosition, Vector3 hitPoint, Vector3 hitNormal, bool hitTarget, bool hitGround, TargetType hitTargetType)
    {
        ShooterId = shooterId;
        WeaponPosition = weaponPosition;
        HitPoint = hitPoint;
        HitNormal = hitNormal;
        HitTarget = hitTarget;
        HitGround = hitGround;
        HitTargetType = hitTargetType;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(ShooterId);
                PayloadWriter.Write(writer, WeaponPosition);
                PayloadWriter.Write(writer, HitPoint);
                PayloadWriter.Write(writer, HitNormal);
                writer.Write(HitTarget);
                writer.Write(HitGround);
                writer.Write((byte)HitTargetType);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            ShooterId = reader.ReadInt32();
            WeaponPosition = PayloadWriter.ReadByte3(reader);
            HitPoint = PayloadWriter.ReadVector3(reader);
            HitNormal = PayloadWriter.ReadVector3(reader);
            HitTarget = reader.ReadBoolean();
            HitGround = reader.ReadBoolean();
            HitTargetType = (TargetType)reader.ReadByte();
        }
    }
}
