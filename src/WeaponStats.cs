/// <summary>
/// A weapon's firing figures: how far its projectiles reach.
/// </summary>
internal sealed class WeaponStats
{
    public float ProjectileRange;
}
