using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes and reads the vectors and cube cells of the weapons' network payloads: three floats,
/// three bytes; and their lists of cube hits: the count, then per hit the owner, the cell, the
/// damage and whether it was the hit frame.
/// </summary>
internal static class PayloadWriter
{
    public static void Write(BinaryWriter writer, Vector3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    public static void Write(BinaryWriter writer, Byte3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    public static void Write(BinaryWriter writer, List<BeamHit> hits)
    {
        writer.Write(hits.Count);
        foreach (BeamHit hit in hits)
        {
            writer.Write(hit.ownerID);
            Write(writer, hit.chunkBlockIndex);
            writer.Write(hit.damage);
            writer.Write(hit.hitFrame);
        }
    }

    public static Vector3 ReadVector3(BinaryReader reader)
    {
        return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }

    public static Byte3 ReadByte3(BinaryReader reader)
    {
        return new Byte3(reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
    }

    public static List<BeamHit> ReadBeamHits(BinaryReader reader)
    {
        int count = reader.ReadInt32();
        List<BeamHit> hits = new List<BeamHit>(count);
        for (int i = 0; i < count; i++)
        {
            BeamHit hit = new BeamHit();
            hit.ownerID = reader.ReadInt32();
            hit.chunkBlockIndex = ReadByte3(reader);
            hit.damage = reader.ReadInt32();
            hit.hitFrame = reader.ReadBoolean();
            hits.Add(hit);
        }
        return hits;
    }
}
