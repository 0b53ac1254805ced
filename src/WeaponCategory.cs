/// <summary>
/// The weapon kind of a cube type; None (0) for cubes that are not weapons.
/// </summary>
internal enum WeaponCategory
{
    None,
    LaserCannon,
    PlasmaCannon,
    RailGun,
    TeslaRam,
    Aeroflak,
    RocketLauncher,
    NotAWeapon,
    NanoBeam
}
