/// <summary>
/// A weapon of a spawned machine as the weapon library keeps it: its category, with the damage and
/// range of its firing figures (a weapon without them, as the tesla ram, has none). No weapon here
/// counts its ammunition.
/// </summary>
internal sealed class MachineWeapon : WeaponBase
{
    public MachineWeapon(WeaponCategory category, WeaponStats stats)
        : base(stats != null ? stats.DamageInflicted : 0f, stats != null ? stats.ProjectileRange : 0f, 0, category)
    {
    }
}
