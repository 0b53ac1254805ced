using UnityEngine;

/// <summary>
/// The scene object under which the world's objects (the cubes of the machines) are kept.
/// </summary>
internal sealed class WorldContainer
{
    private static WorldContainer instance;

    private Transform root;

    public static WorldContainer xpa()
    {
        if (instance == null)
        {
            instance = new WorldContainer();
        }
        return instance;
    }

    /// <summary>
    /// Made when first asked for, and again once the scene has destroyed it.
    /// </summary>
    public Transform xpb()
    {
        if (root == null)
        {
            root = new GameObject("World").transform;
        }
        return root;
    }
}
