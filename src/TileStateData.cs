/// <summary>
/// Wire layout: 1 byte for the tier, a 4-byte float for heat, a 4-byte int count, then that many
/// uint key/value pairs of 4 bytes each. Two entries give 1+4+4+16 = 25 bytes.
/// </summary>
internal sealed class TileStateData : SerializablePayload
{
    private System.Collections.Generic.Dictionary<uint, uint> _cellCounts;
    private BuildTier _cellType;
    private float _cellHeat;

    public TileStateData(System.Collections.Generic.Dictionary<uint, uint> cellCounts, BuildTier cellType, float cellHeat)
    {
        SetCellType(cellType);
        SetCellCounts(cellCounts);
        SetCellHeat(cellHeat);
    }

    public TileStateData(byte[] data) : base(data)
    {
    }

    public System.Collections.Generic.Dictionary<uint, uint> GetCellCounts()
    {
        return _cellCounts;
    }

    private void SetCellCounts(System.Collections.Generic.Dictionary<uint, uint> cellCounts)
    {
        _cellCounts = cellCounts;
    }

    public BuildTier GetCellType()
    {
        return _cellType;
    }

    private void SetCellType(BuildTier cellType)
    {
        _cellType = cellType;
    }

    public float GetCellHeat()
    {
        return _cellHeat;
    }

    private void SetCellHeat(float cellHeat)
    {
        _cellHeat = cellHeat;
    }

    public override byte[] Serialize()
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
            {
                // Convert.ToByte throws OverflowException if the tier value falls outside 0..255.
                binaryWriter.Write(System.Convert.ToByte((int)GetCellType()));
                binaryWriter.Write(GetCellHeat());
                // The count is written before the pairs so the reader knows how many to read.
                binaryWriter.Write(GetCellCounts().Count);
                foreach (System.Collections.Generic.KeyValuePair<uint, uint> keyValuePair in GetCellCounts())
                {
                    binaryWriter.Write(keyValuePair.Key);
                    binaryWriter.Write(keyValuePair.Value);
                }
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh dictionary on each decode keeps old entries from surviving. A duplicate key in
        // the data makes Add throw.
        SetCellCounts(new System.Collections.Generic.Dictionary<uint, uint>());
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
        {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
            {
                SetCellType((BuildTier)System.Convert.ToInt32(binaryReader.ReadByte()));
                SetCellHeat(binaryReader.ReadSingle());
                int i;
                // The count is not bounded, and truncated data throws EndOfStreamException while
                // reading pairs.
                i = binaryReader.ReadInt32();
                for (int j = 0; j < i; j++)
                {
                    uint key = binaryReader.ReadUInt32();
                    uint value = binaryReader.ReadUInt32();
                    GetCellCounts().Add(key, value);
                }
            }
        }
    }
}
