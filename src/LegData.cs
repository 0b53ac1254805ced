using UnityEngine;

/// <summary>
/// A leg's motion and foot state. The grounding sets where the foot goes and whether it stands on
/// something; the leg's animation sets the flags its sounds follow (a leg without ole plays the
/// movement loop; old plays the first trigger, oll the secondary loop, oln the toggle).
/// </summary>
internal sealed class LegData
{
    public bool isInitialised;
    public Vector3 velocity;
    public float speed;
    public Vector3 lastPosition;
    public bool isPlanted;
    public Vector3 targetPosition;
    public Vector3 plantedPosition;
    public float legLength;
    public bool ole;
    public bool old;
    public bool oll;
    public bool oln;
    private bool grounded;

    public void SetGrounded(bool value)
    {
        grounded = value;
    }

    /// <summary>
    /// Whether the foot stands on walkable ground.
    /// </summary>
    public bool olz()
    {
        return grounded;
    }
}
