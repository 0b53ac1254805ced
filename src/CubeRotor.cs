using System;
using UnityEngine;

/// <summary>
/// A rotor cube: the pivot its blades spin on, the pivot it tilts on, what its data allows and how
/// it is drawn.
/// </summary>
internal sealed class CubeRotor : MonoBehaviour
{
    public Transform spinningPivot;
    public Transform tiltPivot;
    /// <summary>
    /// Set while the cube is not shown (destroyed or out of view); its ground effect is hidden.
    /// </summary>
    public bool isHidden;
    public RotorData rotorData = new RotorData();
    public RotorGraphics graphics = new RotorGraphics();

    public Transform T
    {
        get { return transform; }
    }

    [Serializable]
    internal sealed class RotorData
    {
        /// <summary>
        /// The rotor tilts with the movement keys.
        /// </summary>
        public bool adwv;
        /// <summary>
        /// Forward and back tilt the other way.
        /// </summary>
        public bool adwx;
    }

    [Serializable]
    internal sealed class RotorGraphics
    {
        /// <summary>
        /// Degrees a frame at rest and at full blend, times a per-rotor factor.
        /// </summary>
        public float rotateRatePerFrame;
        public float rotateRateFastPerFrame;
        public float rotateRandomScale = 1f;
        /// <summary>
        /// Degrees of full tilt, and degrees a second it turns towards it.
        /// </summary>
        public float tiltAmount;
        public float tiltRate;
        public Quaternion currentTilt = Quaternion.identity;
        /// <summary>
        /// The dust under the rotor, shown within effectDistance of a surface.
        /// </summary>
        public Transform groundEffect;
        public float effectDistance;
        public Vector3 effectRotation;
        public ParticleSystem[] particleSystems = new ParticleSystem[0];
        public bool groundEffectHidden;
    }
}
