namespace Simulation
{
    /// <summary>
    /// The weapon component of a rocket launcher cube, standing in for Simulation/RocketLauncher.cs
    /// until that file (with its RocketLauncherController) joins the build: delete this file then.
    /// </summary>
    public sealed class RocketLauncher : BaseWeapon
    {
    }
}
