using System.IO;

/// <summary>
/// A machine the client registers for the battle: its player's id and the machine's name.
/// </summary>
internal sealed class RegisterMachineData : SerializablePayload
{
    private readonly int _playerId;
    private readonly string _machineName;

    public RegisterMachineData(int playerId, string machineName)
    {
        _playerId = playerId;
        _machineName = machineName;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_playerId);
                writer.Write(_machineName);
                return stream.ToArray();
            }
        }
    }
}
