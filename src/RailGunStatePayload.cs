using System.IO;

/// <summary>
/// The charge state of one rail gun: the machine and player it belongs to, the rail (its cube's
/// cell) and the state.
/// </summary>
internal sealed class RailGunStatePayload : SerializablePayload
{
    public int machineId;
    public int playerId;
    public Byte3 weaponPosition;
    public RailGunController.ChargeState state;

    public RailGunStatePayload(int machineId, int playerId, Byte3 weaponPosition, RailGunController.ChargeState state)
    {
        this.machineId = machineId;
        this.playerId = playerId;
        this.weaponPosition = weaponPosition;
        this.state = state;
    }

    public RailGunStatePayload(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Layout: int32 machine id, int32 player id, the cell, then one state byte;
                // Deserialize reads the same order.
                writer.Write(machineId);
                writer.Write(playerId);
                PayloadWriter.Write(writer, weaponPosition);
                // The state travels as one byte, so its values must fit 0–255; on read, the byte
                // is cast back unchecked.
                writer.Write((byte)state);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            machineId = reader.ReadInt32();
            playerId = reader.ReadInt32();
            weaponPosition = PayloadWriter.ReadByte3(reader);
            state = (RailGunController.ChargeState)reader.ReadByte();
        }
    }
}
