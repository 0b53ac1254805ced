/*
 * Holds a Unity Transform paired with a CubeEntity, storing both references exactly as passed to
 * the constructor.
 */
using UnityEngine;

internal sealed class AnchorBinding
{
    public Transform anchor;
    public CubeEntity binding;

    internal AnchorBinding(Transform anchor, CubeEntity binding)
    {
        this.anchor = anchor;
        this.binding = binding;
    }
}
