using System;
using Svelto.DataStructures;

/// <summary>
/// The cubes of one machine as they are stored: eight bytes a cube (its type id as a
/// little-endian uint, its grid cell x, y and z, and its orientation, one of the 24), and apart
/// from them one palette index a cube, in the same order.
/// </summary>
internal sealed class MachineModel
{
    public const int BytesPerCube = 8;

    private readonly byte[] _cubeData;
    private byte[] _colorData = new byte[0];

    public MachineModel(byte[] cubeData)
    {
        _cubeData = cubeData;
    }

    public void SetColorData(byte[] colorData)
    {
        _colorData = colorData;
    }

    /// <summary>
    /// A cube with no colour stored takes the palette's first colour; bytes short of a whole cube
    /// at the end are not read.
    /// </summary>
    public FasterList<StoredCube> GetCubes()
    {
        int count = _cubeData.Length / BytesPerCube;
        FasterList<StoredCube> cubes = new FasterList<StoredCube>(count);
        for (int i = 0; i < count; i++)
        {
            int at = i * BytesPerCube;
            StoredCube cube;
            cube.type = new CubeTypeID(BitConverter.ToUInt32(_cubeData, at));
            cube.cell = new Byte3(_cubeData[at + 4], _cubeData[at + 5], _cubeData[at + 6]);
            cube.rotation = _cubeData[at + 7];
            cube.colorIndex = i < _colorData.Length ? _colorData[i] : (byte)0;
            cubes.Add(cube);
        }
        return cubes;
    }
}
