using System.IO;

/// <summary>
/// An overclock level-up as the server sends it: the player and the level reached, and what the
/// level does to the weapons, as multipliers of their base figures (1 changes nothing): the rail
/// gun's accuracy recovery and decay times, damage and fire delay, the plasma cannon's blast
/// radius, the aeroflak's damage, the nano beam's damage, heal and range, and the tesla ram's.
/// </summary>
internal sealed class OverclockerLevelData : SerializablePayload
{
    public int playerId;
    public uint level;
    public float railgunAccuracyRecovery = 1f;
    public float railgunDamage = 1f;
    public float railgunAccuracyDecayTime = 1f;
    public float railFireDelay = 1f;
    public float plasmaBlastRadius = 1f;
    public float aeroflakDamage = 1f;
    public float nanoDamagePower = 1f;
    public float nanoHealPower = 1f;
    public float nanoRange = 1f;
    public float teslaDamage = 1f;

    public OverclockerLevelData()
    {
    }

    public OverclockerLevelData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerId);
                writer.Write(level);
                writer.Write(railgunAccuracyRecovery);
                writer.Write(railgunDamage);
                writer.Write(railgunAccuracyDecayTime);
                writer.Write(railFireDelay);
                writer.Write(plasmaBlastRadius);
                writer.Write(aeroflakDamage);
                writer.Write(nanoDamagePower);
                writer.Write(nanoHealPower);
                writer.Write(nanoRange);
                writer.Write(teslaDamage);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            playerId = reader.ReadInt32();
            level = reader.ReadUInt32();
            railgunAccuracyRecovery = reader.ReadSingle();
            railgunDamage = reader.ReadSingle();
            railgunAccuracyDecayTime = reader.ReadSingle();
            railFireDelay = reader.ReadSingle();
            plasmaBlastRadius = reader.ReadSingle();
            aeroflakDamage = reader.ReadSingle();
            nanoDamagePower = reader.ReadSingle();
            nanoHealPower = reader.ReadSingle();
            nanoRange = reader.ReadSingle();
            teslaDamage = reader.ReadSingle();
        }
    }
}
