/// <summary>
/// The kinds of crosshair, by the weapon group a machine fires.
/// </summary>
internal enum WeaponGroupType
{
    Laser,
    Plasma,
    Rail,
    NanoBeam,
    Aeroflak,
    Rocket
}
