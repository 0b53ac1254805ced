using System.Collections.Generic;
using System.IO;

/// <summary>
/// The cubes destroyed per player and cube type, for the cube destruction bonus. Wire layout:
/// int32 player count; per player int32 id, int32 type count, then uint32 type and count pairs.
/// </summary>
internal sealed class CubeBonusPayload : SerializablePayload
{
    private readonly Dictionary<int, Dictionary<uint, uint>> _destroyedCubes;

    public CubeBonusPayload(Dictionary<int, Dictionary<uint, uint>> destroyedCubes)
    {
        _destroyedCubes = destroyedCubes;
    }

    /// <summary>
    /// The counts are written at once, so later changes to the tally are not sent.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_destroyedCubes.Count);
                foreach (KeyValuePair<int, Dictionary<uint, uint>> player in _destroyedCubes)
                {
                    writer.Write(player.Key);
                    writer.Write(player.Value.Count);
                    foreach (KeyValuePair<uint, uint> cubes in player.Value)
                    {
                        writer.Write(cubes.Key);
                        writer.Write(cubes.Value);
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
