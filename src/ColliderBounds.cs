using UnityEngine;

/// <summary>
/// A box standing in for one collider of a cube: its full size in world axes and its centre as an
/// offset from the cube's own transform.
/// </summary>
internal interface ColliderBounds
{
    Vector3 Size();
    Vector3 Center();
}
