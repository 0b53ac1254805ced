/// <summary>
/// Builds a battle's cubes from their types' simulation prefabs.
/// </summary>
internal sealed class SimulationCubeFactory : CubeFactoryBase
{
    protected override bool __ndda3db50c62d6d83803308ec()
    {
        return false;
    }
}
