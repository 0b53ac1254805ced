using UnityEngine;

/// <summary>
/// Gives its object back to the pool it came from each time the object is switched off.
/// </summary>
internal sealed class RecycleOnDisable : MonoBehaviour
{
    private GameObjectPool _pool;
    private object _key;

    public void Init(GameObjectPool pool, object key)
    {
        _pool = pool;
        _key = key;
    }

    void OnDisable()
    {
        _pool.Recycle(_key, gameObject);
    }
}
