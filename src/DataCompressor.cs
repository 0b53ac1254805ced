using UnityEngine;

/// <summary>
/// Packs positions and rotations into few bytes for the network. A value becomes a 16-bit share of
/// its type's range (positions within +-1024 m, about 3 cm steps; rotation components within
/// +-1); an angle becomes one byte, a 256th of a turn. Values outside the range are clamped.
/// </summary>
internal static class DataCompressor
{
    internal enum CompressionType
    {
        MachinePosition,
        MachineRotation
    }

    internal struct V3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    /// <summary>
    /// x, y and z of a unit quaternion whose w is not negative; w follows from them.
    /// </summary>
    internal struct Q3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    private const float PositionRange = 1024f;

    public static short CompressFloat(float value, CompressionType type)
    {
        float share = Mathf.Clamp(value / Range(type), -1f, 1f);
        return (short)Mathf.RoundToInt(share * short.MaxValue);
    }

    public static float DecompressFloat(int value, CompressionType type)
    {
        return value / (float)short.MaxValue * Range(type);
    }

    public static V3Compressed CompressVector3(Vector3 value, CompressionType type)
    {
        V3Compressed compressed = new V3Compressed();
        compressed.x = CompressFloat(value.x, type);
        compressed.y = CompressFloat(value.y, type);
        compressed.z = CompressFloat(value.z, type);
        return compressed;
    }

    public static Vector3 DecompressVector3(V3Compressed value, CompressionType type)
    {
        return new Vector3(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    public static Q3Compressed CompressQuaternion(Quaternion value, CompressionType type)
    {
        // q and -q are the same rotation: the one with w >= 0 is sent.
        float sign = value.w < 0f ? -1f : 1f;
        Q3Compressed compressed = new Q3Compressed();
        compressed.x = CompressFloat(value.x * sign, type);
        compressed.y = CompressFloat(value.y * sign, type);
        compressed.z = CompressFloat(value.z * sign, type);
        return compressed;
    }

    public static Quaternion DecompressQuaternion(Q3Compressed value, CompressionType type)
    {
        float x = DecompressFloat(value.x, type);
        float y = DecompressFloat(value.y, type);
        float z = DecompressFloat(value.z, type);
        float w = Mathf.Sqrt(Mathf.Max(0f, 1f - x * x - y * y - z * z));
        return new Quaternion(x, y, z, w);
    }

    /// <summary>
    /// An angle in degrees, wrapped into one turn: 256 steps of 1.40625 degrees.
    /// </summary>
    public static byte CompressFloatAsByte(float angle, CompressionType type)
    {
        float turns = Mathf.Repeat(angle, 360f) / 360f;
        return (byte)(Mathf.RoundToInt(turns * 256f) & 0xFF);
    }

    public static float DecompressFloatAsByte(byte value, CompressionType type)
    {
        return value * (360f / 256f);
    }

    private static float Range(CompressionType type)
    {
        return type == CompressionType.MachinePosition ? PositionRange : 1f;
    }
}
