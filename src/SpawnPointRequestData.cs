using System.IO;

/// <summary>
/// A player's request for a spawn point: the player's name and whether the machine has a mega
/// module (czo), which needs a mega spawn point. The server side knows the player by name: xua is
/// the id of that name among the battle's players.
/// </summary>
internal sealed class SpawnPointRequestData : SerializablePayload
{
    public string playerName;
    public bool czo;
    public int xua;

    public SpawnPointRequestData(string playerName, bool hasMegaModule)
    {
        this.playerName = playerName;
        czo = hasMegaModule;
    }

    public SpawnPointRequestData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerName);
                writer.Write(czo);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// A name that is not among the battle's players throws KeyNotFoundException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                playerName = reader.ReadString();
                czo = reader.ReadBoolean();
            }
        }
        xua = (int)ImpactContext.xpx()[playerName].GetSessionId();
    }
}
