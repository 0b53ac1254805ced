namespace Simulation
{
    /// <summary>
    /// The weapon component of a nano beam cube.
    /// </summary>
    internal sealed class NanoBeam : BaseWeapon
    {
    }
}
