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
    /// Bits are 1 button1, 2 button2, 4 Flags.IsMirrored, 8 button3, 16/32 horizontal plus/minus, 64/128 vertical
    /// plus/minus. Only the sign of an axis survives: 0.3 decodes as 1, and 0 sets neither bit.
    /// </summary>
    private byte EncodeInput()
    {
        byte b;
        b = 0;
        if (Motion.button1)
        {
            b |= 1;
        }
        if (Motion.button2)
        {
            b |= 2;
        }
        if (Flags.IsMirrored)
        {
            b |= 4;
        }
        if (Motion.button3)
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
        if (Motion.verticalInput > 0f)
        {
            b |= 64;
        }
        else if (Motion.verticalInput < 0f)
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
            Motion.button1 = true;
        }
        if ((input & 2) != 0)
        {
            Motion.button2 = true;
        }
        if ((input & 4) != 0)
        {
            Flags.IsMirrored = true;
        }
        if ((input & 8) != 0)
        {
            Motion.button3 = true;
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
            Motion.verticalInput = 1f;
        }
        else if ((input & 128) != 0)
        {
            Motion.verticalInput = -1f;
        }
    }
}
