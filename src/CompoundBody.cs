using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// A group of cubes moving as one physics body: the body's rigidbody, the object the body hangs
/// from, and the cube transforms it was built from.
/// </summary>
internal sealed class CompoundBody
{
    public Rigidbody Root;
    public GameObject CompoundCollider;
    private readonly FasterList<Transform> cubeTransforms;

    public CompoundBody(FasterList<Transform> transforms, GameObject compoundCollider)
    {
        cubeTransforms = transforms;
        CompoundCollider = compoundCollider;
    }
}
