/// <summary>
/// Runs the command of the cube in a grid cell.
/// </summary>
internal interface ICubeCommandHandler
{
    void Dispatch(Byte3 cell);
}
