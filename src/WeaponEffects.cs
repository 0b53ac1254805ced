using UnityEngine;

/// <summary>
/// A weapon's sounds (Fabric event names) as its inspector sets them, where its muzzle flash
/// shows, and how the local player's camera shakes when it fires.
/// </summary>
[System.Serializable]
internal sealed class WeaponEffects
{
    public Transform MuzzleFlashLocation;
    public string AudioFire;
    public string AudioProjectileTrail;
    public string AudioImpactCube;
    public string AudioImpactPlayerCube;
    public string AudioImpactElectroplate;
    public string AudioImpactFeedbackElectroplate;
    public string AudioImpactTargetIsMeCube;
    public string AudioImpactTargetIsMeElectroplate;
    public string AudioImpactMiss;
    public string AudioImpactFusionShield;
    public string AudioImpactSelf;
    public float CameraShakeDuration;
    public float CameraShakeAngle;
}
