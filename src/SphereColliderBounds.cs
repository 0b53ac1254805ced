using UnityEngine;

/// <summary>
/// Approximates a sphere collider as a box. The full size is 2 × radius × lossy scale, rotated,
/// taken as absolute values and scaled by 0.6. For example, radius 0.5 at scale 1 gives a size
/// of 0.6.
/// </summary>
sealed class SphereColliderBounds:ColliderBounds
{
  Vector3 halfExtents;
  Vector3 offset;
  public SphereColliderBounds(Collider cCol)
  {
    Transform transform;
    SphereCollider sphereCollider=cCol as SphereCollider;
    transform=cCol.GetComponent<Transform>();
    Transform cubeTransform=GameUtility.GetCubeTransformInParents(transform);
    Vector3 localScale=transform.lossyScale;
    // Diameter. Multiplying it by 0.6 yields the size, which is slightly larger than the radius.
    float num=2.0f*sphereCollider.radius;
    Vector3 zero=Vector3.zero;
    for (int i=0;i<3;i++)
    {
      zero[i]=num*localScale[i];
    }
    zero=transform.rotation*zero;
    for (int i=0;i<3;i++)
    {
      zero[i]=Mathf.Abs(zero[i]);
    }
    SetHalfExtents(zero*0.6f);
    SetOffset(transform.position-cubeTransform.position);
  }
  public Vector3 Size()
  {
    return halfExtents;
  }
  public Vector3 Center()
  {
    return offset;
  }
  void SetHalfExtents(Vector3 value)
  {
    halfExtents=value;
  }
  void SetOffset(Vector3 value)
  {
    offset=value;
  }
}
