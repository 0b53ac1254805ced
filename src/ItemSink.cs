using System.IO;
using Svelto.DataStructures;

/// <summary>
/// The payload of the beam updates buffered this frame: it writes the list it was given as it
/// stands when sent. Wire layout: int count, then per update the weapon id byte, its three cell
/// bytes, the compressed end point, a flags byte (hasHit, isProtected, isFusionHit, hitTarget,
/// started, stopped from bit 0 up), the target type byte and the time.
/// </summary>
internal sealed class ItemSink : SerializablePayload
{
    readonly FasterList<BeamUpdateData> _updates;

    public ItemSink(FasterList<BeamUpdateData> updates)
    {
        _updates = updates;
    }

    public override byte[] Serialize()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write(_updates.Count);
            for (int i = 0; i < _updates.Count; i++)
            {
                BeamUpdateData update = _updates[i];
                writer.Write((byte)update.weaponId);
                PayloadWriter.Write(writer, update.gridPosition);
                writer.Write(DataCompressor.CompressFloat(update.point.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(update.point.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(update.point.z, DataCompressor.CompressionType.MachinePosition));
                int flags = (update.hasHit ? 1 : 0) | (update.isProtected ? 2 : 0) | (update.isFusionHit ? 4 : 0)
                    | (update.hitTarget ? 8 : 0) | (update.started ? 16 : 0) | (update.stopped ? 32 : 0);
                writer.Write((byte)flags);
                writer.Write((byte)update.targetType);
                writer.Write(update.time);
            }
            writer.Flush();
            return stream.ToArray();
        }
    }
}
