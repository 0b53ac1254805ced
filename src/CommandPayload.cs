using System.IO;

/// <summary>
/// An award the server grants: what it is for (Tag) and the player it goes to (GetMoneyChange).
/// Two int32 on the wire.
/// </summary>
internal sealed class CommandPayload : SerializablePayload
{
    private int _moneyChange;

    public CommandPayload(int tag, int moneyChange)
    {
        Tag = tag;
        _moneyChange = moneyChange;
    }

    public CommandPayload(byte[] data) : base(data)
    {
    }

    public int GetMoneyChange()
    {
        return _moneyChange;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Tag);
                writer.Write(_moneyChange);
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
                Tag = reader.ReadInt32();
                _moneyChange = reader.ReadInt32();
            }
        }
    }
}
