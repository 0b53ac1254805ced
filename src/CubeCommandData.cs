using System.IO;

/// <summary>
/// Names a cube of the machine by its grid cell (Id): three bytes on the wire.
/// </summary>
internal sealed class CubeCommandData : SerializablePayload
{
    public Byte3 Id;

    public CubeCommandData(Byte3 id)
    {
        Id = id;
    }

    public CubeCommandData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        return new byte[] { Id.x, Id.y, Id.z };
    }

    /// <summary>
    /// Fewer than three bytes throw EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            Id = PayloadWriter.ReadByte3(reader);
        }
    }
}
