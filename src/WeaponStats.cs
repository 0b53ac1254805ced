/// <summary>
/// A weapon's firing figures: how far and how fast its projectiles go, the damage a shot deals,
/// the shares of it passed to the chassis behind the cube hit and on to the cubes beside it, the
/// scale of damage to protonium, the time between the machine's shots of it and its level.
/// </summary>
[System.Serializable]
internal sealed class WeaponStats
{
    public float ProjectileRange;
    public float ProjectileSpeed;
    public int DamageInflicted;
    public float DamageRatioPassedToChasis;
    public float DamageRatioConducted;
    public float ProtoniumDamageScale = 1f;
    public float FireDelay;
    public int Level;
}
