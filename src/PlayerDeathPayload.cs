using System.IO;

/// <summary>
/// The server's word that a player died: the player's id (ute) and the id its machine is known
/// by from now on (utd). Two int32 on the wire.
/// </summary>
internal sealed class PlayerDeathPayload : SerializablePayload
{
    public int ute;
    public int utd;

    public PlayerDeathPayload(int playerId, int otherId)
    {
        ute = playerId;
        utd = otherId;
    }

    public PlayerDeathPayload(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(ute);
                writer.Write(utd);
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
                ute = reader.ReadInt32();
                utd = reader.ReadInt32();
            }
        }
    }
}
