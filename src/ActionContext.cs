using UnityEngine;

/// <summary>
/// One action a machine can start, such as a weapon firing; the components of its engine decide
/// whether it may start. A weapon's action knows its weapon, the trigger, its accuracy settings
/// and the spread it fires with.
/// </summary>
internal abstract class ActionContext
{
    /// <summary>
    /// The player who owns the weapon, and the targeting state of the machine it is on.
    /// </summary>
    protected int PlayerId;
    protected MovementState OwnerMachine;
    internal WeaponAccuracy weaponAccuracy = new WeaponAccuracy();
    /// <summary>
    /// Null until the weapon is given a trigger.
    /// </summary>
    internal FireInput fireInput;
    /// <summary>
    /// When the weapon last fired (Time.time); it has not fired yet at the start.
    /// </summary>
    protected float lastFireTime = float.NegativeInfinity;
    private readonly BaseWeapon owner;
    private float inaccuracyDegrees;

    protected ActionContext(BaseWeapon owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// The spawner hands the owner over once the machine's setup message names it.
    /// </summary>
    public void gcz(int ownerId, MovementState ownerMachine)
    {
        PlayerId = ownerId;
        OwnerMachine = ownerMachine;
    }

    /// <summary>
    /// A weapon is ready while its cube is not destroyed.
    /// </summary>
    internal virtual bool IsReady()
    {
        return !GetCube().IsDestroyed();
    }

    internal CubeEntity GetCube()
    {
        return owner.cube;
    }

    /// <summary>
    /// The spread, in degrees, the weapon's shots leave within.
    /// </summary>
    internal void SetInaccuracy(float degrees)
    {
        inaccuracyDegrees = degrees;
    }

    internal float GetLastFireTime()
    {
        return lastFireTime;
    }

    /// <summary>
    /// The velocity of the machine body the weapon sits on; zero without one.
    /// </summary>
    internal Vector3 GetVelocity()
    {
        Rigidbody body = owner.GetComponentInParent<Rigidbody>();
        return body != null ? body.velocity : Vector3.zero;
    }

    /// <summary>
    /// How fast the machine turns the weapon, squared (radians per second).
    /// </summary>
    internal float GetRotationSpeedSqr()
    {
        Rigidbody body = owner.GetComponentInParent<Rigidbody>();
        return body != null ? body.angularVelocity.sqrMagnitude : 0f;
    }

    internal bool IsRotatingQuickly()
    {
        return GetRotationSpeedSqr() > weaponAccuracy.GunRotationThresholdFast * weaponAccuracy.GunRotationThresholdFast;
    }
}
