/*
 * Serializes two ints as one byte each, primary first and then secondary, and reads them back in
 * the same order.
 */
using System;
using System.IO;

internal sealed class DualByteRecord : SerializablePayload
{
    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Convert.ToByte throws OverflowException for values outside 0 to 255, so both
                // fields must fit in a byte; primary 3 and secondary 200 give the bytes 03 C8.
                binaryWriter.Write(Convert.ToByte(this.GetPrimaryValue()));
                binaryWriter.Write(Convert.ToByte(this.GetSecondaryValue()));
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // At least two bytes are needed: a shorter array makes ReadByte throw
                // EndOfStreamException, and any extra bytes are ignored.
                this.SetPrimaryValue(Convert.ToInt32(binaryReader.ReadByte()));
                this.SetSecondaryValue(Convert.ToInt32(binaryReader.ReadByte()));
            }
        }
    }

    public int GetSecondaryValue()
    {
        return this.secondaryValue;
    }

    public DualByteRecord(int primary, int secondary)
    {
        this.SetSecondaryValue(secondary);
        this.SetPrimaryValue(primary);
    }

    public DualByteRecord(byte[] data) : base(data)
    {
    }

    private void SetSecondaryValue(int value)
    {
        this.secondaryValue = value;
    }

    public int GetPrimaryValue()
    {
        return this.primaryValue;
    }

    private void SetPrimaryValue(int value)
    {
        this.primaryValue = value;
    }

    private int secondaryValue;

    private int primaryValue;
}
