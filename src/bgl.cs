using System.IO;

/// <summary>
/// A player's result from the server: the player (xey), one stat with its value (xfa, xfc) and the
/// score, which is also the XP earned (xfe). Wire layout: int32 player, one byte stat, uint32
/// value, uint32 score.
/// </summary>
internal sealed class bgl : SerializablePayload
{
    private int _playerId;
    private InGameStatId _statId;
    private uint _statValue;
    private uint _score;

    public bgl(int playerId, InGameStatId statId, uint statValue, uint score)
    {
        _playerId = playerId;
        _statId = statId;
        _statValue = statValue;
        _score = score;
    }

    public bgl(byte[] data) : base(data)
    {
    }

    public int xey()
    {
        return _playerId;
    }

    public InGameStatId xfa()
    {
        return _statId;
    }

    public uint xfc()
    {
        return _statValue;
    }

    public uint xfe()
    {
        return _score;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_playerId);
                writer.Write((byte)_statId);
                writer.Write(_statValue);
                writer.Write(_score);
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
                _playerId = reader.ReadInt32();
                _statId = (InGameStatId)reader.ReadByte();
                _statValue = reader.ReadUInt32();
                _score = reader.ReadUInt32();
            }
        }
    }
}
