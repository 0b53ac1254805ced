/*
 * Converts a list of PositionedSpawnData entries to and from a binary packet. Serialize writes the
 * entry count, then a header only when entries exist: the first entry's legCount as a byte, then
 * Timestamp. Each entry follows with a team byte, two coordinate triples, three compressed origin
 * values, two leg lists and a flag byte. Deserialize reads the same order and copies the header
 * into every entry's legCount and weight. SetEntries takes Timestamp from the first entry, and
 * AdvanceTimestamp nudges it between sends.
 */
using System;
using Svelto.DataStructures;
using System.IO;
using System.Collections.Generic;

sealed class MachineStateSerializer : SerializablePayload {
    public MachineStateSerializer() { }
    public MachineStateSerializer(byte[] data) : base(data) { }
    

    /// <summary>
    /// Filled from the header by Deserialize; Serialize does not read this field and takes the
    /// first entry's legCount instead.
    /// </summary>
    public int Level;
    public float Timestamp;
    FasterList<PositionedSpawnData> entries;
    /// <summary>
    /// Keeps the caller's list itself, not a copy. With an empty list Timestamp keeps its previous
    /// value.
    /// </summary>
    public void SetEntries(FasterList<PositionedSpawnData> value) { entries = value; if (this.entries.Count > 0) { this.Timestamp = this.entries[0].weight; } }
    public FasterList<PositionedSpawnData> GetEntries() { return this.entries; }
    public void AdvanceTimestamp() {
        // Repeated calls add up, so three calls starting from 5.0 give about 5.003.
        this.Timestamp += 0.001f; // Each packet sent must carry a unique time.
    }
    
    public override byte[] Serialize() { //serialize
        using (var stream = new MemoryStream()) {
            using (var writer = new BinaryWriter(stream)) {
                writer.Write(this.GetEntries().Count);
                if (this.GetEntries().Count > 0) {
                    // Only the first entry's legCount is stored, so after a round trip every entry
                    // carries that value. The byte cast keeps only the low 8 bits.
                    writer.Write((byte)this.GetEntries()[0].legCount);
                    writer.Write(this.Timestamp);
                }
                for (int i = 0; i < this.GetEntries().Count; ++i) {
                    var entry = this.GetEntries()[i];
                    writer.Write((byte)entry.teamId);
                    writer.Write(entry.positionCode.x);
                    writer.Write(entry.positionCode.y);
                    writer.Write(entry.positionCode.z);
                    writer.Write(entry.targetCode.x);
                    writer.Write(entry.targetCode.y);
                    writer.Write(entry.targetCode.z);
                    // Each origin component is compressed with the MachinePosition setting, and
                    // Deserialize reads it back as an Int16 with the same setting.
                    writer.Write(DataCompressor.CompressFloat(entry.origin.x, DataCompressor.CompressionType.MachinePosition));
                    writer.Write(DataCompressor.CompressFloat(entry.origin.y, DataCompressor.CompressionType.MachinePosition));
                    writer.Write(DataCompressor.CompressFloat(entry.origin.z, DataCompressor.CompressionType.MachinePosition));
                    // legs are written before spareLegs; Deserialize must read them in that order.
                    entry.WriteLegs(writer, entry.legs);
                    entry.WriteLegs(writer, entry.spareLegs);
                    // Bit 0 holds isActive and bit 1 isLocked, so an active, locked entry writes
                    // 3.
                    byte flags = 0;
                    flags |= (byte)(entry.isActive ? 1 : 0);
                    flags |= (byte)((entry.isLocked ? 1 : 0) << 1);
                    stream.WriteByte(flags);
                }
                // ToArray returns every written byte regardless of the stream's Position.
                return stream.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] data) { //deserialize
        using (var stream = new MemoryStream(data)) {
            using (var reader = new BinaryReader(stream)) {
                int count = reader.ReadInt32();
                // Each entry takes at least 14 bytes before its legs.
                if (count > (stream.Length - stream.Position) / 14) {
                    // For example, with 30 bytes left after the count, at most 2 entries fit; a
                    // count of 3 throws before any list is allocated.
                    throw new InvalidDataException();
                }
                // A new list each time, so a packet with no entries reads back as an empty list.
                this.SetEntries(new FasterList<PositionedSpawnData>(count));
                if (count > 0) {
                    // Level and Timestamp change only when entries exist, so an empty packet
                    // leaves both as they were.
                    this.Level = reader.ReadByte();
                    this.Timestamp = reader.ReadSingle();
                }
                for (int i = 0; i < count; ++i) {
                    var entry = new PositionedSpawnData();
                    // Every entry gets the shared header values, since they are not stored per
                    // entry.
                    entry.legCount = this.Level;
                    entry.weight = this.Timestamp;
                    entry.teamId = reader.ReadByte();
                    entry.positionCode.x = reader.ReadByte();
                    entry.positionCode.y = reader.ReadByte();
                    entry.positionCode.z = reader.ReadByte();
                    entry.targetCode.x = reader.ReadByte();
                    entry.targetCode.y = reader.ReadByte();
                    entry.targetCode.z = reader.ReadByte();
                    entry.origin.x = DataCompressor.DecompressFloat((int)reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                    entry.origin.y = DataCompressor.DecompressFloat((int)reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                    entry.origin.z = DataCompressor.DecompressFloat((int)reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                    entry.legs = new List<BeamHit>();
                    // ReadLegs must consume exactly what WriteLegs wrote, or every following field
                    // is read out of place.
                    entry.ReadLegs(reader, entry.legs);
                    entry.spareLegs = new List<BeamHit>();
                    entry.ReadLegs(reader, entry.spareLegs);
                    byte flags = reader.ReadByte();
                    entry.isActive = ((flags & 1) != 0);
                    // Mirrors the writer; for example, flags 2 gives isActive false and isLocked
                    // true.
                    entry.isLocked = ((flags >> 1 & 1) != 0);
                    this.GetEntries().Add(entry);
                }
            }
        }
    }
}
