/*
 * Payload carrying a machine's scale, kind and variant, packed as six bytes: kind and variant as
 * one byte each, then scale as a four-byte float.
 */
using System.IO;

internal sealed class MachineStatus : SerializablePayload
{
    public float Scale;
    public int Kind, Variant;
    public MachineStatus(byte[] packed) : base(packed)
    {
    }

    public MachineStatus(float size, int kind)
    {
        Scale = size;
        Kind = kind;
    }
    public override byte[] Serialize()
    {
        using (var memoryStream = new MemoryStream())
        using (var writer = new BinaryWriter(memoryStream))
        {
            // Each byte cast keeps only the low 8 bits, so a Kind of 300 reads back as 44.
            writer.Write((byte)Kind);
            writer.Write((byte)Variant);
            writer.Write(Scale);
            return memoryStream.ToArray();
        }
    }

    public override void Deserialize(byte[] packed)
    {
        using (var memoryStream = new MemoryStream(packed))
        using (var reader = new BinaryReader(memoryStream))
        {
            // Fields are read in the same order Serialize writes them.
            Kind = reader.ReadByte();
            Variant = reader.ReadByte();
            Scale = reader.ReadSingle();
        }
    }
}
