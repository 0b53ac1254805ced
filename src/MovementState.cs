using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The physical state of a machine's body: the cubes it is made of now, the layer its body is
/// targeted on and the radius of its proxy sphere.
/// </summary>
internal sealed class MovementState
{
    private readonly HashSet<CubeEntity> cubes = new HashSet<CubeEntity>();

    /// <summary>
    /// Cubes that have (re)joined the body.
    /// </summary>
    public void xil(FasterList<CubeEntity> added)
    {
        for (int i = 0; i < added.Count; i++)
        {
            cubes.Add(added[i]);
        }
    }

    /// <summary>
    /// Cubes that have left the body.
    /// </summary>
    public void xik(FasterList<CubeEntity> removed)
    {
        for (int i = 0; i < removed.Count; i++)
        {
            cubes.Remove(removed[i]);
        }
    }

    /// <summary>
    /// Puts the body on the layer and sizes its proxy sphere, when it has one.
    /// </summary>
    public void xim(int layer, float radius, Transform body)
    {
        body.gameObject.layer = layer;
        SphereCollider proxy = body.GetComponent<SphereCollider>();
        if (proxy != null)
        {
            proxy.radius = radius;
        }
    }
}
