/// <summary>
/// Holds a message id and an ordered list of booleans and turns them into bytes and back with
/// BinaryWriter and BinaryReader. The byte layout is a 32-bit id, a 32-bit count, then one byte per
/// flag, and Deserialize reads back exactly that order.
/// </summary>
internal sealed class FlagsMessage : SerializablePayload {
    private int messageId;
    private Svelto.DataStructures.FasterList<bool> flags;
    public FlagsMessage(int id, Svelto.DataStructures.FasterList<bool> values) {
        SetMessageId(id);
        SetFlags(values);
    }
    public FlagsMessage(byte[] data) : base(data) {
    }
    public int GetMessageId() {
        return messageId;
    }
    private void SetMessageId(int value) {
        messageId = value;
    }
    public Svelto.DataStructures.FasterList<bool> GetFlags() {
        return flags;
    }
    private void SetFlags(Svelto.DataStructures.FasterList<bool> value) {
        flags = value;
    }
    public override byte[] Serialize() {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream)) {
                // Example: id 7 with flags [true, false] gives 4 + 4 + 1 + 1 = 10 bytes.
                writer.Write(GetMessageId());
                writer.Write(GetFlags().Count);
                for (int i = 0; i < GetFlags().Count; i++) {
                    writer.Write(GetFlags()[i]);
                }
                return stream.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] data) {
        // A fresh list is made first, so decoding into an existing instance replaces its flags
        // rather than adding to them.
        SetFlags(new Svelto.DataStructures.FasterList<bool>());
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
                SetMessageId(reader.ReadInt32());
                // The count is read once before the loop; a count of 0 leaves an empty list, and
                // data shorter than the count makes ReadBoolean throw EndOfStreamException.
                for (int count = reader.ReadInt32(), i = 0; i < count; i++) {
                    GetFlags().Add(reader.ReadBoolean());
                }
            }
        }
    }
}
