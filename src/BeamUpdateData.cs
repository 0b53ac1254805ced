using UnityEngine;

/// <summary>
/// One frame of a nano beam for the server: the weapon (its id and grid cell), where the beam
/// ends, what it struck and when, by the battle's clock (the beam's damage ratio, which also
/// stamps its hit batches).
/// </summary>
internal sealed class BeamUpdateData
{
    public int weaponId;
    public Byte3 gridPosition;
    public Vector3 point;
    public bool hasHit;
    public bool isProtected;
    public bool isFusionHit;
    public bool hitTarget;
    public bool started;
    public bool stopped;
    public TargetType targetType;
    public float time;

    public void Set(int weaponId, Byte3 gridPosition, Vector3 point, bool hasHit, bool isProtected, bool isFusionHit, bool hitTarget, bool started, bool stopped, TargetType targetType, float time)
    {
        this.weaponId = weaponId;
        this.gridPosition = gridPosition;
        this.point = point;
        this.hasHit = hasHit;
        this.isProtected = isProtected;
        this.isFusionHit = isFusionHit;
        this.hitTarget = hitTarget;
        this.started = started;
        this.stopped = stopped;
        this.targetType = targetType;
        this.time = time;
    }
}
