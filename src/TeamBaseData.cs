using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A batch of hits on a team base as the server passes it on to every player: the shooter's
/// machine (vsf) and weapon cell (vsg), where the shot landed from the centre of the first cube
/// hit (vsh), the way it flew (vsi), the hits (vsj) and when they landed (vsk, read by vsl()).
/// </summary>
internal sealed class TeamBaseData : SerializablePayload
{
    public int vsf;
    public Byte3 vsg;
    public Vector3 vsh;
    public Vector3 vsi;
    public List<BeamHit> vsj = new List<BeamHit>();
    public float vsk;

    public TeamBaseData()
    {
    }

    public TeamBaseData(byte[] data) : base(data)
    {
    }

    public float vsl()
    {
        return vsk;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(vsf);
                PayloadWriter.Write(writer, vsg);
                PayloadWriter.Write(writer, vsh);
                PayloadWriter.Write(writer, vsi);
                PayloadWriter.Write(writer, vsj);
                writer.Write(vsk);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            vsf = reader.ReadInt32();
            vsg = PayloadWriter.ReadByte3(reader);
            vsh = PayloadWriter.ReadVector3(reader);
            vsi = PayloadWriter.ReadVector3(reader);
            vsj = PayloadWriter.ReadBeamHits(reader);
            vsk = reader.ReadSingle();
        }
    }
}
