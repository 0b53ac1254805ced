/// <summary>
/// The controller that holds the local player's rail guns, as a rail gun asks it which rail
/// fires next.
/// </summary>
internal interface IBaseRailManager
{
    RailGunWeapon GetFirstChargedTarget();
}
