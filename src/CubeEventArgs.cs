using UnityEngine;

/// <summary>
/// A filled cell of a machine's grid, handed to the cube created and destroyed listeners.
/// </summary>
internal sealed class CubeEventArgs
{
    private readonly CubeEntity placedCube;
    private readonly GameObject blockObject;

    public CubeEventArgs(CubeEntity placedCube)
    {
        this.placedCube = placedCube;
    }

    public CubeEventArgs(CubeEntity placedCube, GameObject blockObject)
    {
        this.placedCube = placedCube;
        this.blockObject = blockObject;
    }

    public CubeEntity GetPlacedCube()
    {
        return placedCube;
    }

    /// <summary>
    /// The cube's object in the scene; null when it has none.
    /// </summary>
    public GameObject GetBlockObject()
    {
        return blockObject;
    }
}
