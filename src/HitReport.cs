using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The cubes one shot damaged, as the shooter reports them: where the shot came from and landed,
/// where it landed from the centre of the first cube hit, the surface's normal, the shooter's
/// machine and weapon (its cube's cell), the hits and when they landed.
/// </summary>
internal sealed class HitReport : SerializablePayload
{
    public Vector3 origin;
    public Vector3 hitPoint;
    public Vector3 hitOffset;
    public Vector3 normal;
    public int shooterId;
    public Byte3 weaponPosition;
    public List<BeamHit> hits = new List<BeamHit>();
    public float time;

    public HitReport()
    {
    }

    public HitReport(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// The hits are copied, so the caller may reuse its list.
    /// </summary>
    public void Init(Vector3 origin, Vector3 hitPoint, Vector3 hitOffset, Vector3 normal, int shooterId, Byte3 weaponPosition, List<BeamHit> hits, float time)
    {
        this.origin = origin;
        this.hitPoint = hitPoint;
        this.hitOffset = hitOffset;
        this.normal = normal;
        this.shooterId = shooterId;
        this.weaponPosition = weaponPosition;
        this.hits = new List<BeamHit>(hits);
        this.time = time;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                PayloadWriter.Write(writer, origin);
                PayloadWriter.Write(writer, hitPoint);
                PayloadWriter.Write(writer, hitOffset);
                PayloadWriter.Write(writer, normal);
                writer.Write(shooterId);
                PayloadWriter.Write(writer, weaponPosition);
                PayloadWriter.Write(writer, hits);
                writer.Write(time);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            origin = PayloadWriter.ReadVector3(reader);
            hitPoint = PayloadWriter.ReadVector3(reader);
            hitOffset = PayloadWriter.ReadVector3(reader);
            normal = PayloadWriter.ReadVector3(reader);
            shooterId = reader.ReadInt32();
            weaponPosition = PayloadWriter.ReadByte3(reader);
            hits = PayloadWriter.ReadBeamHits(reader);
            time = reader.ReadSingle();
        }
    }
}
