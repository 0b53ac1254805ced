using System.IO;

/// <summary>
/// A time from the server's match clock, in seconds (vns): one 32-bit float on the wire.
/// </summary>
internal sealed class ElementMessage : SerializablePayload
{
    public float vns;

    public ElementMessage(float time)
    {
        vns = time;
    }

    public ElementMessage(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(vns);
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
                vns = reader.ReadSingle();
            }
        }
    }
}
