/// <summary>
/// The weapon stats of one cube type, as the cube catalog reply gives them.
/// </summary>
internal sealed class CubeTypeStats
{
    /// <summary>
    /// All fields are readonly: a stats object never changes after construction.
    /// </summary>
    public readonly float damage;
    public readonly uint weaponSpread;
    public readonly float rewindTime;
    public readonly float interval;
    public readonly int magazineSize;
    public readonly int reverseReloadCount;
    public readonly WeaponCategory weaponCategory;
    public readonly uint raycastAlgorithm;
    public readonly bool isAutomatic;
    public readonly bool allowRewindShotFirePhysics;
    public readonly bool useRewindShots;
    public readonly bool canFireWhileJumping;
    public readonly bool secondaryFlag;
    public readonly uint backFromWallOffset;
    public readonly float bulletSize;
    public readonly float bulletSpeed;
    public readonly float bulletGravity;
    public readonly bool baseWeapon;
    public readonly bool allowSpawnWhileTraveling;
    public readonly uint bezizerSweptSegments;
    // Two values the catalog reply does not carry; its reader passes null for both.
    public readonly object firstExtra;
    public readonly object secondExtra;
    public readonly bool enableFireWhileRolling;

    /// <summary>
    /// Arguments come in field order. Eight bool, six float and four uint parameters sit close
    /// together, so two swapped values of one type still compile; keep callers in this exact order.
    /// </summary>
    public CubeTypeStats(float damage, uint weaponSpread, float rewindTime, float interval, int magazineSize, int reverseReloadCount, WeaponCategory weaponCategory, uint raycastAlgorithm, bool isAutomatic, bool allowRewindShotFirePhysics, bool useRewindShots, bool canFireWhileJumping, bool secondaryFlag, uint backFromWallOffset, float bulletSize, float bulletSpeed, float bulletGravity, bool baseWeapon, bool allowSpawnWhileTraveling, uint bezizerSweptSegments, object firstExtra, object secondExtra, bool enableFireWhileRolling)
    {
        this.damage = damage;
        this.weaponSpread = weaponSpread;
        this.rewindTime = rewindTime;
        this.interval = interval;
        this.magazineSize = magazineSize;
        this.reverseReloadCount = reverseReloadCount;
        this.weaponCategory = weaponCategory;
        this.raycastAlgorithm = raycastAlgorithm;
        this.isAutomatic = isAutomatic;
        this.allowRewindShotFirePhysics = allowRewindShotFirePhysics;
        this.useRewindShots = useRewindShots;
        this.canFireWhileJumping = canFireWhileJumping;
        this.secondaryFlag = secondaryFlag;
        this.backFromWallOffset = backFromWallOffset;
        this.bulletSize = bulletSize;
        this.bulletSpeed = bulletSpeed;
        this.bulletGravity = bulletGravity;
        this.baseWeapon = baseWeapon;
        this.allowSpawnWhileTraveling = allowSpawnWhileTraveling;
        this.bezizerSweptSegments = bezizerSweptSegments;
        this.firstExtra = firstExtra;
        this.secondExtra = secondExtra;
        this.enableFireWhileRolling = enableFireWhileRolling;
    }
}
