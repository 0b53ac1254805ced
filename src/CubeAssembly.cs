/// <summary>
/// What assembling a machine's cubes gives besides the cubes: the targeting state of those cubes.
/// </summary>
internal sealed class CubeAssembly
{
    public MovementState Weapons;
}
