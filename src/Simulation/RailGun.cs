namespace Simulation
{
    /// <summary>
    /// The weapon component of a rail gun cube.
    /// </summary>
    internal sealed class RailGun : BaseWeapon
    {
    }
}
