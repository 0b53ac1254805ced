using UnityEngine;

/// <summary>
/// Makes the copies a GameObjectPool hands out: each goes back to the pool, under its prefab's
/// name, when it is switched off.
/// </summary>
internal static class GameObjectExtensions
{
    /// <summary>
    /// The pool key of the emitters sounds are played on.
    /// </summary>
    public const int AudioKey = 1;

    /// <summary>
    /// A copy of the prefab, inactive when startInactive is set (so it waits in the pool), and
    /// kept across scene loads when persistent is set.
    /// </summary>
    public static GameObject AddRecycleOnDisableForGameObject(this GameObjectPool pool, GameObject prefab, bool startInactive, bool persistent)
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
    public static GameObject AddRecycleOnDisableForParticles(this GameObjectPool pool, GameObject prefab, bool startInactive, bool persistent)
    {
        return AddRecycleOnDisableForGameObject(pool, prefab, startInactive, persistent);
    }

    /// <summary>
    /// An empty, inactive object a sound is played on at a point; it goes back under AudioKey.
    /// </summary>
    public static GameObject AddRecycleOnDisableForAudio(this GameObjectPool pool)
    {
        GameObject emitter = new GameObject("AudioEmitter");
        emitter.SetActive(false);
        Object.DontDestroyOnLoad(emitter);
        emitter.AddComponent<RecycleOnDisable>().Init(pool, AudioKey);
        return emitter;
    }
}
