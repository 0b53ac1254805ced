using UnityEngine;

/// <summary>
/// The cube of a machine a shot or a contact struck.
/// </summary>
internal static class gs
{
    /// <summary>
    /// A probe for the cube a contact struck: from the point of contact along the direction, up to
    /// the range, through the target's cubes only (its body and cube registry); the probe comes
    /// from the origin, and may pass over one cube.
    /// </summary>
    internal sealed class gt
    {
        public Vector3 point;
        public Rigidbody body;
        public Vector3 origin;
        public Vector3 direction;
        public float range;
        public CubeEventBus cubes;
        public TargetType targetType;
        public CubeEntity skip;

        public void eyw(Vector3 point, Rigidbody body, Vector3 origin, Vector3 direction, float range, CubeEventBus cubes, TargetType targetType, CubeEntity skip)
        {
            this.point = point;
            this.body = body;
            this.origin = origin;
            this.direction = direction;
            this.range = range;
            this.cubes = cubes;
            this.targetType = targetType;
            this.skip = skip;
        }
    }

    private const float Touch = 0.01f;

    /// <summary>
    /// The struck cube: one the point of contact lies on or in (the one nearest the origin, when
    /// the point is where cubes meet), or else the first the probe meets within its range. False
    /// when no whole cube of the target is there.
    /// </summary>
    public static bool exx(gt query, ref gu result)
    {
        bool touched = false, found = false;
        float best = float.MaxValue;
        Ray probe = new Ray(query.point, query.direction);
        foreach (CubeEntity cube in query.cubes.GetReplacementBlocks())
        {
            GameObject view = query.cubes.GetGameObject(cube.GridPosition);
            if (cube == query.skip || cube.IsDestroyed() || view == null || !view.activeInHierarchy)
                continue;
            foreach (Collider collider in view.GetComponentsInChildren<Collider>())
            {
                float distance;
                RaycastHit hit;
                if ((collider.ClosestPoint(query.point) - query.point).sqrMagnitude <= Touch * Touch)
                {
                    distance = (collider.ClosestPoint(query.origin) - query.origin).sqrMagnitude;
                    if (!touched)
                        best = float.MaxValue;
                    touched = true;
                }
                else if (!touched && collider.Raycast(probe, out hit, query.range))
                    distance = hit.distance;
                else
                    continue;
                if (distance < best)
                {
                    best = distance;
                    result.Position = cube.GridPosition;
                    found = true;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Where on the machine: the struck cube's cell.
    /// </summary>
    internal struct gu
    {
        public Byte3 Position;
    }
}
