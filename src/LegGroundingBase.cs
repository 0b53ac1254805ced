/*
 * Tracks each registered leg's velocity and whether it touches the ground, for subclasses that
 * drive leg physics and animation each frame. RegisterLeg and UnregisterLeg keep the legs list and
 * the shared legTracker in step. UpdateLegGrounding reads the speed and velocity that
 * UpdateLegVelocity stores, so that method should run first in a frame. Grounding casts a primary
 * ray from the foot and, if it misses, a fallback ray tilted by sideways motion; a walkable hit
 * may also move the leg's target and planted position.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal abstract class LegGroundingBase
{
    private const float MAX_SURFACE_DOT = 0.087156f;
    private const float FALLBACK_RAY_OFFSET_SCALE = 0.25f;
    private const float FALLBACK_RAY_MAX_ANGLE = 45f;

    protected CubeLegTracker legTracker;
    protected bool groundingDisabled;

    public abstract void UpdateLegPhysics(float deltaTime);
    public abstract void UpdateLegAnimation(float deltaTime);

    protected List<CubeLeg> legs = new List<CubeLeg>();
    /// <summary>
    /// float.MaxValue means no ground was found by the last grounding pass.
    /// </summary>
    protected float distanceToGround = float.MaxValue;
    protected int groundMask = LayerIds.GroundMask;

    public virtual void RegisterLeg(CubeLeg leg)
    {
        leg.legData.isInitialised = false;
        legs.Add(leg);
        legTracker.Register(leg);
    }

    public virtual void UnregisterLeg(CubeLeg leg)
    {
        legs.Remove(leg);
        legTracker.Unregister(leg);
    }

    protected void UpdateLegVelocity(CubeLeg leg, float deltaTime)
    {
        // Finite-difference velocity over one step; deltaTime must be positive, since zero gives
        // infinite or NaN components.
        leg.legData.velocity = (leg.position - leg.legData.lastPosition) / deltaTime;
        leg.legData.speed = leg.legData.velocity.magnitude;
        leg.legData.lastPosition = leg.position;
        Debug.DrawRay(leg.forcePoint, leg.legData.velocity, Color.yellow);
    }

    protected void UpdateLegGrounding(CubeLeg leg, float deltaTime)
    {
        if (!groundingDisabled)
        {
            // Fraction of top speed, clamped to 0..1; for example speed 3 with max speed 6 gives
            // 0.5.
            float speedRatio = Mathf.Clamp01(leg.legData.speed / leg.movement.GetMaxSpeed());
            Vector3 rayOrigin = leg.position + leg.forward * leg.footOffsetToLegBase;
            Vector3 rayDirection = leg.down;
            if (!leg.legData.isPlanted)
            {
                // Only a leg in the air leads its ray along its motion, by up to validLegRadius at
                // full speed; a planted leg looks straight down.
                rayDirection += leg.legData.velocity.normalized * leg.validLegRadius * speedRatio;
            }

            RaycastHit hit;
            if (TryRaycastGround(leg, rayOrigin, rayDirection, leg.maxLegLength, out hit, deltaTime))
            {
                leg.legData.SetGrounded(true);
                distanceToGround = Vector3.Distance(rayOrigin, hit.point);
                return;
            }

            // The fallback ray starts a quarter of the foot offset forward of the leg base.
            rayOrigin = leg.position + leg.forward * leg.footOffsetToLegBase * FALLBACK_RAY_OFFSET_SCALE;
            float forwardSpeed = Vector3.Dot(leg.forward, leg.legData.velocity);
            Vector3 lateralVelocity = leg.legData.velocity - leg.forward * forwardSpeed;
            // Tilts the down ray by up to 45 degrees at full speed, about an axis built from the
            // sideways part of the velocity, with the forward part removed.
            Quaternion tilt = Quaternion.AngleAxis(FALLBACK_RAY_MAX_ANGLE * speedRatio, Vector3.Cross(lateralVelocity.normalized, leg.down));
            Vector3 tiltedDirection = tilt * leg.down;
            if (TryRaycastGround(leg, rayOrigin, tiltedDirection, leg.maxLegLength, out hit, deltaTime))
            {
                leg.legData.SetGrounded(true);
                // This distance is measured from the leg position, not from the fallback ray
                // origin.
                distanceToGround = Vector3.Distance(leg.position, hit.point);
                return;
            }
        }

        // Reached when grounding is disabled or both rays miss.
        leg.legData.SetGrounded(false);
        distanceToGround = float.MaxValue;
    }

    private bool TryRaycastGround(CubeLeg leg, Vector3 origin, Vector3 direction, float length, out RaycastHit hit, float deltaTime)
    {
        Debug.DrawRay(origin, direction * length, Color.green);
        if (Physics.Raycast(origin, direction, out hit, length, groundMask) && IsWalkableSurface(hit, direction))
        {
            // && binds tighter than ||, so the target moves only while a step is airborne and not
            // landed, or when the current target lies outside the valid radius.
            if (leg.legGraphics.isStepping && !leg.legGraphics.hasLanded || !IsWithinValidRadius(leg, hit.point, leg.validLegRadius, deltaTime))
            {
                // Leads the new target by one frame of velocity; a planted leg's planted position
                // follows it.
                leg.legData.targetPosition = hit.point + leg.legData.velocity * deltaTime;
                if (leg.legData.isPlanted)
                {
                    leg.legData.plantedPosition = leg.legData.targetPosition;
                }
            }
            return true;
        }
        return false;
    }

    private bool IsWithinValidRadius(CubeLeg leg, Vector3 hitPoint, float radius, float deltaTime)
    {
        // Offset from the foot's rest point (leg base, foot offset forward, leg length down) to
        // the stored target, shifted by one frame of velocity.
        Vector3 offset = leg.position + leg.forward * leg.footOffsetToLegBase + leg.down * leg.legData.legLength
                         - leg.legData.targetPosition + leg.legData.velocity * deltaTime;
        // Squared lengths are compared, so no square root is needed.
        return offset.sqrMagnitude <= radius * radius;
    }

    private bool IsWalkableSurface(RaycastHit hit, Vector3 direction)
    {
        // Ground facing the ray gives a negative dot and passes; a face turned away or near
        // edge-on gives a dot at or above MAX_SURFACE_DOT and is rejected.
        float dot = Vector3.Dot(hit.normal, direction);
        return dot < MAX_SURFACE_DOT;
    }
}
