/*
 * Builds a kinematic Rigidbody that holds a set of cubes under a new root object, with a mass
 * equal to the sum of the cubes' aazi values. CreateCompound makes the root. CreateBody adds a
 * child object carrying the Rigidbody, sets the mass and moves the cubes' objects under that
 * child. The root is then placed and turned from center, position and rotation. AdjustMass later
 * updates the mass as cubes are added or removed.
 */
using Svelto.DataStructures;
using UnityEngine;

static class CompoundBodyBuilder
{
    public static CompoundBody CreateCompound(FasterList<Transform> transforms, FasterList<CubeEntity> cubes, Vector3 center, Vector3 position, Quaternion rotation, CubeEventBus eventBus, TargetType targetType)
    {
        GameObject root = new GameObject(StringDecoder.GetString(-1602875946));
        CompoundBody body = CreateBody(transforms, cubes, eventBus, root.transform, targetType);
        // The root ends at position - rotation * (position - center). With the identity rotation,
        // that puts the root exactly at center.
        Vector3 offset = position - center;
        Vector3 rotatedPosition = center + rotation * offset;
        root.transform.position = center + position - rotatedPosition;
        root.transform.rotation = rotation * root.transform.rotation;
        return body;
    }

    private static CompoundBody CreateBody(FasterList<Transform> transforms, FasterList<CubeEntity> cubes, CubeEventBus eventBus, Transform parent, TargetType targetType)
    {
        GameObject bodyObject = new GameObject(StringDecoder.GetString(-1602875968));
        Transform bodyTransform = bodyObject.transform;
        bodyTransform.parent = parent;
        CompoundBody body = new CompoundBody(transforms, bodyObject.transform.parent.gameObject);
        body.Root = bodyObject.AddComponent<Rigidbody>();
        body.Root.useGravity = true;
        body.Root.isKinematic = true;
        bodyObject.AddComponent<InactiveTerrainDetector>();
        SetupRigidbody(body.Root, cubes, eventBus);
        return body;
    }

    /// <summary>
    /// Starts from the current mass, adds the added cubes, then subtracts the removed ones. Either
    /// list may be null. Mass 10 with added cubes of 2 and 3 and a removed cube of 4 gives 11.
    /// </summary>
    internal static void AdjustMass(Rigidbody rigidbody, FasterList<CubeEntity> removedCubes, FasterList<CubeEntity> addedCubes)
    {
        float mass = rigidbody.mass;
        if (addedCubes != null)
        {
            for (int i = 0; i < addedCubes.Count; i++)
            {
                mass += addedCubes[i].aazi;
            }
        }
        if (removedCubes != null)
        {
            for (int i = 0; i < removedCubes.Count; i++)
            {
                mass -= removedCubes[i].aazi;
            }
        }
        rigidbody.mass = mass;
    }

    private static void SetupRigidbody(Rigidbody rigidbody, FasterList<CubeEntity> cubes, CubeEventBus eventBus)
    {
        ComputeMass(rigidbody, cubes);
        ReparentCubes(rigidbody.transform, cubes, eventBus);
    }

    private static void ComputeMass(Rigidbody rigidbody, FasterList<CubeEntity> cubes)
    {
        float mass = 0f;
        for (int i = 0; i < cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            mass += cube.aazi;
        }
        rigidbody.mass = mass;
    }

    private static void ReparentCubes(Transform parent, FasterList<CubeEntity> cubes, CubeEventBus eventBus)
    {
        for (int i = cubes.Count - 1; i >= 0; i--)
        {
            CubeEntity cube = cubes[i];
            GameObject cubeObject = eventBus.GetGameObject(cube.GridPosition);
            // Cubes whose data marks their game object as reused keep whatever parent they already
            // have.
            if (!IsReused(cube))
            {
                cubeObject.transform.parent = parent;
            }
        }
    }

    private static bool IsReused(CubeEntity cube)
    {
        return cube.GetCubeData().isGoReused;
    }
}
