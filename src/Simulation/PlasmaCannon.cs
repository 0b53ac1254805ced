namespace Simulation
{
    /// <summary>
    /// The weapon component of a plasma cannon cube.
    /// </summary>
    internal sealed class PlasmaCannon : BaseWeapon
    {
    }
}
