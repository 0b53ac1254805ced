using System.IO;

/// <summary>
/// A fusion tower's new owner as the server sends it: the tower (zhl()) and the team that holds it
/// now (zhn()).
/// </summary>
internal sealed class bnf : SerializablePayload
{
    private int towerId;
    private int team;

    public bnf(int towerId, int team)
    {
        this.towerId = towerId;
        this.team = team;
    }

    public bnf(byte[] data) : base(data)
    {
    }

    public int zhl()
    {
        return towerId;
    }

    public int zhn()
    {
        return team;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(towerId);
                writer.Write(team);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            towerId = reader.ReadInt32();
            team = reader.ReadInt32();
        }
    }
}
