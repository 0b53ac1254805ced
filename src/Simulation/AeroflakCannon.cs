namespace Simulation
{
    /// <summary>
    /// The weapon component of an aeroflak cannon cube.
    /// </summary>
    internal sealed class AeroflakCannon : BaseWeapon
    {
    }
}
