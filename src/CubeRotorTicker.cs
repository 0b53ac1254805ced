/*
 * Drives the visuals of a hull's rotors each tick. A shared blend value eases toward a target and
 * mixes each rotor's slow and fast spin rates, tilt pivots lean by the current input flags, and
 * ground effects sit at the nearest ground hit along the rotor's up or down axis. Hidden rotors
 * skip spin and tilt and only have their ground effect hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.Ticker;
using Simulation;

internal sealed class CubeRotorTicker : ITickable
{
    public CubeRotorTicker(InputState inputSignal, Rigidbody hull)
    {
        this.input = inputSignal;
        this.hullTransform = hull.GetComponent<Transform>();
    }
    
    private float GetTargetBlend()
    {
        return this.targetBlend;
    }

    public void SetTargetBlend(float rotationRate)
    {
        this.targetBlend = rotationRate;
    }

    public void AddRotor(CubeRotor rotor)
    {
        this.rotors.Add(rotor);
    }

    public void RemoveRotor(CubeRotor rotor)
    {
        this.rotors.Remove(rotor);
    }

    public void Tick(float deltaTimeSec)
    {
        // Steps currentBlend toward the target by at most blendRate times the frame time, never
        // past it. Example: current 0, target 1, blendRate 1 and delta 0.25 give a step of
        // min(0.25, 1) = 0.25; once the two are equal the distance term is 0, so nothing moves.
        this.currentBlend += Mathf.Sign(this.GetTargetBlend() - this.currentBlend) * Mathf.Min(this.blendRate * deltaTimeSec, Mathf.Abs(this.GetTargetBlend() - this.currentBlend));
        for (int i = 0; i < this.rotors.Count; i++)
        {
            CubeRotor cubeRotor = this.rotors[i];
            if (!cubeRotor.isHidden)
            {
                this.UpdateSpin(cubeRotor, deltaTimeSec);
                this.UpdateTilt(cubeRotor, deltaTimeSec);
                this.UpdateGroundEffect(cubeRotor);
            }
            else
            {
                this.HideGroundEffect(cubeRotor);
            }
        }
    }

    private void UpdateSpin(CubeRotor e, float deltaSec)
    {
        if (e.spinningPivot != null)
        {
            // Linear mix of the two per-frame rates: blend 0.25 with rates 10 and 30 gives 0.75*10
            // + 0.25*30 = 15 degrees. The rate applies per call and is not scaled by deltaSec.
            float num = Mathf.Clamp01(1f - this.currentBlend) * e.graphics.rotateRatePerFrame + Mathf.Clamp01(this.currentBlend) * e.graphics.rotateRateFastPerFrame;
            num *= e.graphics.rotateRandomScale;
            e.spinningPivot.Rotate(0f, num, 0f);
        }
    }

    private void UpdateTilt(CubeRotor e, float deltaSec)
    {
        if (e.tiltPivot != null && e.rotorData.adwv)
        {
            Vector3 zero = Vector3.zero;
            // Opposing inputs cancel, so right and left together leave the x component at zero.
            // The adwx flag swaps which of eey and eez maps to forward or back.
            if (this.input.efa)
            {
                zero += Vector3.right;
            }
            if (this.input.efb)
            {
                zero += Vector3.left;
            }
            if (this.input.eey)
            {
                if (e.rotorData.adwx)
                {
                    zero += Vector3.forward;
                }
                else
                {
                    zero += Vector3.back;
                }
            }
            if (this.input.eez)
            {
                if (e.rotorData.adwx)
                {
                    zero += Vector3.back;
                }
                else
                {
                    zero += Vector3.forward;
                }
            }
            // The hull's rotation turns the local input direction into world space, so the tilt
            // follows the hull's heading.
            Vector3 tiltAxis = this.hullTransform.rotation * zero;
            Quaternion targetTilt = Quaternion.AngleAxis(e.graphics.tiltAmount, tiltAxis);
            // RotateTowards caps the change at tiltRate*deltaSec degrees per tick, giving a
            // gradual lean.
            e.graphics.currentTilt = Quaternion.RotateTowards(e.graphics.currentTilt, targetTilt, e.graphics.tiltRate * deltaSec);
            // Resetting to identity first makes the world-space Rotate absolute rather than adding
            // onto the previous tick's tilt.
            e.tiltPivot.localRotation = Quaternion.identity;
            e.tiltPivot.Rotate(e.graphics.currentTilt.eulerAngles, Space.World);
        }
    }

    private void UpdateGroundEffect(CubeRotor e)
    {
        Transform groundEffect = e.graphics.groundEffect;
        if (groundEffect != null)
        {
            Vector3 from = e.T.position;
            Vector3 to = -e.T.up;
            float graphicsEffectDistance = e.graphics.effectDistance;
            bool flag = Physics.Raycast(from, to, out RaycastHit downHit, graphicsEffectDistance, LayerIds.GroundMask);
            // A second ray is cast along the rotor's own up axis, so ground on that side also
            // counts.
            bool until = Physics.Raycast(from, -to, out RaycastHit hitInfo, graphicsEffectDistance, LayerIds.GroundMask);
            RaycastHit raycastHit = downHit;
            if (flag || until)
            {
                // When only one ray hits, that hit is used; when both hit, the nearer one wins,
                // and ties go to the downward hit.
                if (flag != until)
                {
                    raycastHit = (flag ? downHit : hitInfo);
                }
                else
                {
                    raycastHit = (downHit.distance <= hitInfo.distance ? downHit : hitInfo);
                }
                e.graphics.groundEffectHidden = false;
                groundEffect.position = raycastHit.point;
                // Looking at a point behind the surface points the effect's forward axis into the
                // surface, along minus the normal.
                groundEffect.LookAt(groundEffect.position - raycastHit.normal);
                groundEffect.Rotate(e.graphics.effectRotation, Space.Self);
                foreach (ParticleSystem particleSystem in e.graphics.particleSystems)
                {
                    if (particleSystem != null)
                    {
                        Color startColor = particleSystem.startColor;
                        // Alpha fades with distance: a hit at 2 within an effect distance of 8
                        // gives 1 - 2/8 = 0.75.
                        startColor.a = Mathf.Clamp01(1f - raycastHit.distance / graphicsEffectDistance);
                        particleSystem.startColor = startColor;
                    }
                }
            }
            else
            {
                this.HideGroundEffect(e);
            }
        }
    }

    private void HideGroundEffect(CubeRotor e)
    {
        // The hidden flag stops repeated hides from rewriting every particle colour;
        // UpdateGroundEffect clears it when a hit shows the effect again.
        if (!e.graphics.groundEffectHidden)
        {
            e.graphics.groundEffectHidden = true;
            foreach (ParticleSystem particleSystem in e.graphics.particleSystems)
            {
                if (particleSystem != null)
                {
                    Color startColor = particleSystem.startColor;
                    startColor.a = 0f;
                    particleSystem.startColor = startColor;
                }
            }
        }
    }
    
    private List<CubeRotor> rotors = new List<CubeRotor>();
    
    private InputState input;
    
    private Transform hullTransform;
    
    private float currentBlend;
    
    private float blendRate = 1f;

    private float targetBlend;
}
