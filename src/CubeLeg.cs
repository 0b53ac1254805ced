using UnityEngine;

/// <summary>
/// A leg cube: where its base is and which way it faces, how far its foot may reach, and the state
/// its grounding and its animation share.
/// </summary>
internal class CubeLeg : MonoBehaviour
{
    /// <summary>
    /// How far ahead of the leg base the foot sits.
    /// </summary>
    public float footOffsetToLegBase;
    /// <summary>
    /// How far a planted foot may drift from its spot before it steps again.
    /// </summary>
    public float validLegRadius;
    public float maxLegLength;
    /// <summary>
    /// Where the leg pushes the body.
    /// </summary>
    public Vector3 forcePoint;
    public LegMovement movement = new LegMovement();
    public LegData legData = new LegData();
    public LegGraphics legGraphics = new LegGraphics();

    public Vector3 position
    {
        get { return transform.position; }
    }

    public Vector3 forward
    {
        get { return transform.forward; }
    }

    public Vector3 down
    {
        get { return -transform.up; }
    }
}
