/// <summary>
/// A filled cell of a machine's grid, handed to the cube created and destroyed listeners.
/// </summary>
internal sealed class CubeEventArgs
{
    private readonly CubeEntity placedCube;

    public CubeEventArgs(CubeEntity placedCube)
    {
        this.placedCube = placedCube;
    }

    public CubeEntity GetPlacedCube()
    {
        return placedCube;
    }
}
