using UnityEngine;

/// <summary>
/// What a tesla ram shows and plays: the camera shake of the local player's hit, the sparks on
/// scenery, the impact (and the protonium's, on a base or tower) in the friendly and the enemy's
/// colours, and the sounds of a hit and of the ram coming on.
/// </summary>
internal sealed class TeslaRamEffects
{
    public float CameraShakeDuration;
    public float CameraShakeAngle;
    public GameObject environmentImpactPrefab;
    public GameObject impactEffectPrefab;
    public GameObject impactEffectPrefabE;
    public GameObject protoniumImpact;
    public GameObject protoniumImpactE;
    public string AudioOnImpact;
    public string AudioOnEnabled;
}
