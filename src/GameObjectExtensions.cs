using UnityEngine;

/// <summary>
/// Makes the copies a GameObjectPool hands out: each goes back to the pool, under its prefab's
/// name, when it is switched off.
/// </summary>
internal static class GameObjectExtensions
{
    /// <summary>
    /// A copy of the prefab, inactive when startInactive is set (so it waits in the pool), and
    /// kept across scene loads when persistent is set.
    /// </summary>
    public static GameObject AddRecycleOnDisableForGameObject(GameObjectPool pool, GameObject prefab, bool startInactive, bool persistent)
    {
        GameObject copy = Object.Instantiate(prefab);
        copy.name = prefab.name;
        if (startInactive)
            copy.SetActive(false);
        if (persistent)
            Object.DontDestroyOnLoad(copy);
        copy.AddComponent<RecycleOnDisable>().Init(pool, prefab.name);
        return copy;
    }

    /// <summary>
    /// The same for a particle effect prefab.
    /// </summary>
    public static GameObject AddRecycleOnDisableForParticles(GameObjectPool pool, GameObject prefab, bool startInactive, bool persistent)
    {
        return AddRecycleOnDisableForGameObject(pool, prefab, startInactive, persistent);
    }
}
