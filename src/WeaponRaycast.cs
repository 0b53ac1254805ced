using UnityEngine;

/// <summary>
/// What a machine's weapons aim at: each frame a ray along the object's forward axis, up to range,
/// gives the point aimed at and the body hit, if any.
/// </summary>
internal sealed class WeaponRaycast : MonoBehaviour
{
    public float range = 1000f;
    public bool hitSomething;
    public Rigidbody targetRigidbody;
    public Vector3 targetPoint;

    void Update()
    {
        RaycastHit hit;
        hitSomething = Physics.Raycast(transform.position, transform.forward, out hit, range, ~0);
        targetRigidbody = hitSomething ? hit.collider.GetComponentInParent<Rigidbody>() : null;
        targetPoint = hitSomething ? hit.point : transform.position + transform.forward * range;
    }
}
