using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Packs one control-state entry per mode key into a byte stream: a count byte, then for each entry
/// a key byte and a flag byte.
/// </summary>
internal sealed class StateSnapshotSerializer : SerializablePayload
{
    public Dictionary<int, EntryState> entries = new Dictionary<int, EntryState>();

    public StateSnapshotSerializer()
    {
    }

    public StateSnapshotSerializer(byte[] A_0) : base(A_0)
    {
    }

    public void AddEntry(ControlStateMessage A_0)
    {
        // One entry per mode; a later message for the same mode replaces the earlier one.
        this.entries[A_0.Mode] = new StateSnapshotSerializer.EntryState(A_0.Motion.horizontalInput, A_0.Motion.verticalInput, A_0.Motion.button1, A_0.Motion.button2, A_0.Motion.button3, A_0.Flags.IsMirrored);
    }

    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Count and keys are cast to byte, so this format only holds up to 255 entries and
                // keys in 0..255.
                binaryWriter.Write((byte)this.entries.Count);
                foreach (KeyValuePair<int, EntryState> keyValuePair in this.entries)
                {
                    binaryWriter.Write((byte)keyValuePair.Key);
                    binaryWriter.Write(this.EncodeEntry(keyValuePair.Value));
                }
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    public override void Deserialize(byte[] A_0)
    {
        using (MemoryStream memoryStream = new MemoryStream(A_0))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // Decoding adds to or overwrites existing entries rather than clearing the
                // dictionary first.
                int num = (int)binaryReader.ReadByte();
                for (int i = 0; i < num; i++)
                {
                    int num2 = (int)binaryReader.ReadByte();
                    this.entries[num2] = this.DecodeEntry(binaryReader.ReadByte(), num2);
                }
            }
        }
    }

    /// <summary>
    /// Bits 0-3 hold the four flags. Bits 4/5 hold the sign of X and bits 6/7 the sign of Y, so
    /// magnitude is lost: DirectionX 0.3 encodes as bit 16 and decodes as 1.
    /// </summary>
    private byte EncodeEntry(EntryState A_0)
    {
        byte b = 0;
        if (A_0.IsActive)
        {
            b |= 1;
        }
        if (A_0.IsLocked)
        {
            b |= 2;
        }
        if (A_0.IsMirrored)
        {
            b |= 4;
        }
        if (A_0.IsHidden)
        {
            b |= 8;
        }
        // Zero sets neither sign bit, so it decodes back to 0.
        if (A_0.DirectionX > 0f)
        {
            b |= 16;
        }
        else if (A_0.DirectionX < 0f)
        {
            b |= 32;
        }
        if (A_0.DirectionY > 0f)
        {
            b |= 64;
        }
        else if (A_0.DirectionY < 0f)
        {
            b |= 128;
        }
        return b;
    }

    /// <summary>
    /// Each direction comes back as -1, 0 or 1. The positive bit wins if both sign bits are set.
    /// </summary>
    private EntryState DecodeEntry(byte A_0, int A_1)
    {
        return new EntryState
        {
            IsActive = ((A_0 & 1) != 0),
            IsLocked = ((A_0 & 2) != 0),
            IsMirrored = ((A_0 & 4) != 0),
            IsHidden = ((A_0 & 8) != 0),
            DirectionX = (((A_0 & 16) == 0) ? (((A_0 & 32) == 0) ? 0f : -1f) : 1f),
            DirectionY = (((A_0 & 64) == 0) ? (((A_0 & 128) == 0) ? 0f : -1f) : 1f)
        };
    }

    internal sealed class EntryState
    {
        public EntryState()
        {
        }

        public EntryState(float A_0, float A_1, bool A_2, bool A_3, bool A_4, bool A_5)
        {
            this.DirectionX = A_0;
            this.DirectionY = A_1;
            this.IsActive = A_2;
            this.IsLocked = A_3;
            this.IsHidden = A_4;
            this.IsMirrored = A_5;
        }

        public float DirectionX;

        public float DirectionY;

        public bool IsActive;

        public bool IsLocked;

        public bool IsHidden;

        public bool IsMirrored;
    }
}
