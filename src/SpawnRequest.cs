using System.Collections.Generic;
using System.IO;

/// <summary>
/// The in-game stats of several players (hwm). Wire layout: int32 group count; per group int32
/// player id, int32 stat count, then per stat one byte stat id and a uint32 value.
/// </summary>
internal sealed class SpawnRequest : SerializablePayload
{
    private List<SpawnGroup> _groups;

    public SpawnRequest(List<SpawnGroup> groups)
    {
        _groups = groups;
    }

    public SpawnRequest(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// Returns the list itself: changes to it change what Serialize writes.
    /// </summary>
    public List<SpawnGroup> hwm()
    {
        return _groups;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Example: one group with two stats is 4 + 4 + 4 + 2 × 5 = 22 bytes.
                writer.Write(_groups.Count);
                foreach (SpawnGroup group in _groups)
                {
                    writer.Write(group.lvg());
                    writer.Write(group.lvi().Count);
                    foreach (InGameStat stat in group.lvi())
                    {
                        writer.Write((byte)stat.GetStatId());
                        writer.Write(stat.GetValue());
                    }
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // Starts a fresh list. Data that runs short throws, leaving only the groups completed
        // before it.
        _groups = new List<SpawnGroup>();
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // A zero or negative count reads no groups.
                for (int groups = reader.ReadInt32(), i = 0; i < groups; i++)
                {
                    int playerId = reader.ReadInt32();
                    List<InGameStat> stats = new List<InGameStat>();
                    for (int count = reader.ReadInt32(), j = 0; j < count; j++)
                        stats.Add(new InGameStat((InGameStatId)reader.ReadByte(), reader.ReadUInt32()));
                    _groups.Add(new SpawnGroup(playerId, stats));
                }
            }
        }
    }
}
