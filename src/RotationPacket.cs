/// <summary>
/// Network payload carrying a tool index plus camera yaw and pitch. Each value is written as one
/// byte, with the two angles packed by DataCompressor using the MachineRotation scheme.
/// </summary>
internal sealed class RotationPacket : SerializablePayload
{
    public int toolIndex;
    public float Yaw;
    public float cameraPitch;

    public RotationPacket(byte[] data) : base(data)
    {
    }

    public RotationPacket(int toolIndex, float cameraYaw, float cameraPitch)
    {
        this.toolIndex = toolIndex;
        this.Yaw = cameraYaw;
        this.cameraPitch = cameraPitch;
    }

    public override byte[] Serialize()
    {
        using (var memoryStream = new System.IO.MemoryStream())
        {
            using (var writer = new System.IO.BinaryWriter(memoryStream))
            {
                // The cast keeps only the low 8 bits, so indices above 255 wrap; for example, 300
                // is written as 44.
                writer.Write((byte)toolIndex);
                writer.Write(DataCompressor.CompressFloatAsByte(Yaw, DataCompressor.CompressionType.MachineRotation));
                writer.Write(DataCompressor.CompressFloatAsByte(cameraPitch, DataCompressor.CompressionType.MachineRotation));
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Reads three single bytes in the same order Serialize wrote them: tool index, then yaw, then
    /// pitch.
    /// </summary>
    public override void Deserialize(byte[] bytes)
    {
        using (var memoryStream = new System.IO.MemoryStream(bytes))
        {
            using (var reader = new System.IO.BinaryReader(memoryStream))
            {
                toolIndex = reader.ReadByte();
                Yaw = DataCompressor.DecompressFloatAsByte(reader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
                cameraPitch = DataCompressor.DecompressFloatAsByte(reader.ReadByte(), DataCompressor.CompressionType.MachineRotation);
            }
        }
    }
}
