/// <summary>
/// One byte goes on the wire, so values must fall in 0..255.
/// </summary>
internal sealed class ByteValueMessage : SerializablePayload
{
    private int _value;

    public ByteValueMessage(int value)
    {
        SetValue(value);
    }

    public ByteValueMessage(byte[] data) : base(data)
    {
    }

    internal int GetValue()
    {
        return _value;
    }

    private void SetValue(int value)
    {
        _value = value;
    }

    public override byte[] Serialize()
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
            {
                // Convert.ToByte throws OverflowException outside 0..255, for example on 256 or
                // -1.
                binaryWriter.Write(System.Convert.ToByte(GetValue()));
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
        {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
            {
                SetValue(System.Convert.ToInt32(binaryReader.ReadByte()));
            }
        }
    }
}
