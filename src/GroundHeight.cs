using UnityEngine;

/// <summary>
/// The height of the arena's ground, found by a ray cast straight down onto the ground layer from
/// high above the arena's centre; 0 where no ground lies under it.
/// </summary>
internal sealed class GroundHeight
{
    private const float CastHeight = 1000f;

    public float GetGroundHeight()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(0f, CastHeight, 0f), Vector3.down, out hit, CastHeight * 2f, LayerIds.GroundMask))
            return hit.point.y;
        return 0f;
    }
}
