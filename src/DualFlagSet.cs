/*
 * Holds two boolean flags and converts them to and from bytes, one byte per flag, in index order.
 */
using System.IO;

sealed class DualFlagSet : SerializablePayload
{
    public bool[] flags = new bool[2];

    public DualFlagSet(byte[] bytes) : base(bytes)
    {
    }

    /// <summary>
    /// Copies the first two entries. A shorter array throws IndexOutOfRangeException, and extra
    /// entries are ignored.
    /// </summary>
    public DualFlagSet(bool[] modDestinations)
    {
        for (int i = 0; i < 2; i++)
        {
            flags[i] = modDestinations[i];
        }
    }

    public DualFlagSet(bool modDestinations)
    {
        for (int i = 0; i < 2; i++)
        {
            flags[i] = modDestinations;
        }
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                for (int i = 0; i < 2; i++)
                {
                    binaryWriter.Write(flags[i]);
                }
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Reads exactly two booleans from the start of bytes. Fewer than two bytes throws
    /// EndOfStreamException, and trailing bytes are ignored.
    /// </summary>
    public override void Deserialize(byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                for (int i = 0; i < 2; i++)
                {
                    flags[i] = binaryReader.ReadBoolean();
                }
            }
        }
    }
}
