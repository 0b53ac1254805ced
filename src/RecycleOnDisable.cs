using UnityEngine;

/// <summary>
/// Puts its object back in the pool, under its prefab's name, when the object is switched off.
/// </summary>
internal sealed class RecycleOnDisable : MonoBehaviour
{
    public GameObjectPool pool;
    public string key;

    void OnDisable()
    {
        pool.Recycle(key, gameObject);
    }
}
