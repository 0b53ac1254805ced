using UnityEngine;

/// <summary>
/// The effects a weapon's shots play, as its inspector sets them: the projectile, the impact on a
/// target with cubes, on protonium and on a fusion shield (each also in the enemy's colours, _E),
/// and the plain impact on anything else.
/// </summary>
[System.Serializable]
internal sealed class WeaponHitEffects
{
    public GameObject projectilePrefab;
    public GameObject projectilePrefab_E;
    public GameObject successfulImpactPrefab;
    public GameObject successfulImpactPrefab_E;
    public GameObject protoniumHitPrefab;
    public GameObject protoniumHitPrefab_E;
    public GameObject fusionShieldHitPrefab;
    public GameObject fusionShieldHitPrefab_E;
    public GameObject impactPrefab;
}
