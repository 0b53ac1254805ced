using UnityEngine;

/// <summary>
/// The laser cannon's action. The shots of other players' lasers are replayed here: each lands
/// its distance from the muzzle along its direction.
/// </summary>
internal sealed class LaserCannonWeapon : ActionContext
{
    internal LaserCannonWeapon(BaseWeapon owner) : base(owner)
    {
        HitEffects = owner.hitEffects;
    }

    /// <summary>
    /// The impact shows where the shot lands, the target's own (protonium) with it, unless the
    /// shot struck the shooter or a shield; a hit plays its impact sound. Recoil and the camera
    /// shake as asked, and the cooldown runs from now.
    /// </summary>
    internal void SpawnShot(TargetType targetType, bool hit, bool hitSelf, Vector3 normal, Vector3 direction, float distance,
                            bool applyRecoil, bool shakeCamera, CubeEntity hitCube, bool targetIsMe)
    {
        Vector3 point = GetMuzzlePosition() + direction.normalized * distance;
        Quaternion rotation = Quaternion.LookRotation(normal);
        if (!hitSelf)
        {
            SpawnEffect(GetImpactPrefab(targetType, IsEnemy), point, rotation);
            SpawnEffect(GetTargetImpactPrefab(targetType, IsEnemy), point, rotation);
        }
        if (hit)
        {
            Fabric.EventManager.Instance.PostEvent(GetImpactAudioEvent(targetType, hitSelf, targetIsMe, hitCube), Fabric.EventAction.PlaySound, null, Root.gameObject);
        }
        if (applyRecoil)
            PlayFiringEffects();
        if (shakeCamera)
            PlayLocalFiringEffects();
        StartCooldown();
    }

    private void SpawnEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
            return;
        GameObject effect = Pool.Use(prefab.name, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, prefab, true, true));
        effect.SetActive(true);
        effect.transform.position = position;
        effect.transform.rotation = rotation;
    }
}
