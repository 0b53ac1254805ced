/// <summary>
/// Approximates a wheel as a thin box placed relative to the cube transform found among its
/// parents.
/// </summary>
internal sealed class WheelColliderBounds : ColliderBounds
{
    private UnityEngine.Vector3 _size;
    private UnityEngine.Vector3 _center;

    public WheelColliderBounds(UnityEngine.Collider collider)
    {
        UnityEngine.WheelCollider wheelCollider;
        // The as cast gives null for a collider that is not a wheel, and reading radius then
        // throws.
        wheelCollider = collider as UnityEngine.WheelCollider;
        UnityEngine.Transform transform;
        UnityEngine.Transform transform2;
        transform = collider.GetComponent<UnityEngine.Transform>();
        transform2 = GameUtility.GetCubeTransformInParents(transform);
        UnityEngine.Vector3 lossyScale;
        lossyScale = transform.lossyScale;
        UnityEngine.Vector3 vector2;
        vector2 = UnityEngine.Vector3.zero;
        // X is a fixed 0.01 width scaled by 0.75, while Y and Z take 95% of the diameter. With
        // radius 0.5 and unit scale the size is (0.0075, 0.95, 0.95) before rotation.
        vector2.x = 0.01f * lossyScale.x * 0.75f;
        vector2.y = 2f * wheelCollider.radius * lossyScale.y * 0.95f;
        vector2.z = 2f * wheelCollider.radius * lossyScale.z * 0.95f;
        vector2 = transform.rotation * vector2;
        // Rotation can make components negative, so taking the absolute value keeps the size
        // positive.
        for (int i = 0; i < 3; i++)
        {
            vector2[i] = UnityEngine.Mathf.Abs(vector2[i]);
        }
        SetSize(vector2);
        // The wheel centre is rotated into world orientation, then taken as an offset from the
        // cube position.
        SetCenter(transform.position - transform2.position + transform.rotation * wheelCollider.center);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Vector3 Size()
    {
        return _size;
    }

    private void SetSize(UnityEngine.Vector3 size)
    {
        _size = size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Vector3 Center()
    {
        return _center;
    }

    private void SetCenter(UnityEngine.Vector3 center)
    {
        _center = center;
    }
}
