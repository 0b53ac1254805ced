using UnityEngine;

/// <summary>
/// Makes pooled copies of prefabs.
/// </summary>
internal static class GameObjectExtensions
{
    /// <summary>
    /// A copy of a particle effect prefab that can start switched off and goes back to the pool,
    /// under the prefab's name, whenever it is switched off.
    /// </summary>
    public static GameObject AddRecycleOnDisableForParticles(GameObjectPool pool, GameObject prefab, bool startInactive, bool recycle)
    {
        GameObject go = Object.Instantiate(prefab);
        if (startInactive)
        {
            go.SetActive(false);
        }
        if (recycle)
        {
            RecycleOnDisable recycler = go.AddComponent<RecycleOnDisable>();
            recycler.pool = pool;
            recycler.key = prefab.name;
        }
        return go;
    }
}
