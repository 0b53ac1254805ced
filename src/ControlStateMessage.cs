/// <summary>
/// Two bytes go on the wire: the mode, then the bit-packed input.
/// </summary>
internal sealed class ControlStateMessage : SerializablePayload
{
    public int Mode;
    public MotionSample Motion;
    public nh Flags;

    public ControlStateMessage(byte[] data) : base(data)
    {
    }

    public ControlStateMessage(int mode, MotionSample motion, nh flags)
    {
        Mode = mode;
        Motion = motion;
        Flags = flags;
    }

    /// <summary>
    /// With this constructor Mode stays 0.
    /// </summary>
    public ControlStateMessage(MotionSample motion, nh flags)
    {
        Motion = motion;
        Flags = flags;
    }

    public override byte[] Serialize()
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
            {
                // The cast keeps only the low 8 bits, so 300 is sent as 44, and decoding always
                // yields 0..255.
                binaryWriter.Write((byte)Mode);
                binaryWriter.Write(EncodeInput());
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
        {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
            {
                Mode = binaryReader.ReadByte();
                DecodeInput(binaryReader.ReadByte());
            }
        }
    }

    /// <summary>
    /// Bits are 1 acyb, 2 acyc, 4 Flags.hda, 8 acyd, 16/32 horizontal plus/minus, 64/128 acya
    /// plus/minus. Only the sign of an axis survives: 0.3 decodes as 1, and 0 sets neither bit.
    /// </summary>
    private byte EncodeInput()
    {
        byte b;
        b = 0;
        if (Motion.acyb)
        {
            b |= 1;
        }
        if (Motion.acyc)
        {
            b |= 2;
        }
        if (Flags.hda)
        {
            b |= 4;
        }
        if (Motion.acyd)
        {
            b |= 8;
        }
        if (Motion.horizontalInput > 0f)
        {
            b |= 16;
        }
        else if (Motion.horizontalInput < 0f)
        {
            b |= 32;
        }
        if (Motion.acya > 0f)
        {
            b |= 64;
        }
        else if (Motion.acya < 0f)
        {
            b |= 128;
        }
        return b;
    }

    private void DecodeInput(byte input)
    {
        // New instances are created so no previous input carries over.
        Motion = new MotionSample();
        Flags = new nh();
        if ((input & 1) != 0)
        {
            Motion.acyb = true;
        }
        if ((input & 2) != 0)
        {
            Motion.acyc = true;
        }
        if ((input & 4) != 0)
        {
            Flags.hda = true;
        }
        if ((input & 8) != 0)
        {
            Motion.acyd = true;
        }
        if ((input & 16) != 0)
        {
            Motion.horizontalInput = 1f;
        }
        else if ((input & 32) != 0)
        {
            Motion.horizontalInput = -1f;
        }
        if ((input & 64) != 0)
        {
            Motion.acya = 1f;
        }
        else if ((input & 128) != 0)
        {
            Motion.acya = -1f;
        }
    }
}
