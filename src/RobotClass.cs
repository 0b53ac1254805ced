/// <summary>
/// A robot's class: its weapon and its movement type, as the server sends it.
/// </summary>
internal enum RobotClass
{
    /// <summary>
    /// Values follow declaration order, eight per row: PlasmaHover is 8, RailTank 25, MegabotFlier
    /// 56. Inserting a name shifts every later value.
    /// </summary>
    PlasmaBomber, RailFlier, Interceptor, NanoFlier, TeslaFlier, ScoutFlier, AeroflakFlier, RocketLauncherFlier,
    PlasmaHover, RailHover, SMGHover, NanoHover, TeslaHover, ScoutHover, AeroflakHover, RocketLauncherHover,
    PlasmaWalker, RailWalker, SMGWalker, NanoWalker, TeslaWalker, ScoutWalker, AeroflakWalker, RocketLauncherWalker,
    PlasmaTank, RailTank, SMGTank, NanoTank, TeslaTank, ScoutTank, AeroflakTank, RocketLauncherTank,
    PlasmaRotor, RailRotor, SMGRotor, NanoRotor, TeslaRotor, ScoutRotor, AeroflakRotor, RocketLauncherRotor,
    PlasmaCruiser, RailCruiser, SMGCruiser, NanoCruiser, TeslaCruiser, ScoutCruiser, AeroflakCruiser, RocketLauncherCruiser,
    PlasmaDrone, RailDrone, SMGDrone, NanoDrone, TeslaDrone, ScoutDrone, AeroflakDrone, RocketLauncherDrone,
    MegabotFlier, MegabotGround
}
