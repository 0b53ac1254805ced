using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of reusable game objects, shared through the container: objects wait inactive under a key
/// (their prefab's name, or a number for objects made without a prefab) until they are used, and
/// come back when they are switched off again.
/// </summary>
internal sealed class GameObjectPool
{
    private readonly Dictionary<object, Stack<GameObject>> _pooled = new Dictionary<object, Stack<GameObject>>();

    /// <summary>
    /// A waiting object of the key, or a new one from create when none waits; the caller switches
    /// it on. Objects destroyed while they waited are passed over.
    /// </summary>
    /// <summary>
    /// A new object from the prefab, switched on (prefabs wait here inactive, as assets).
    /// </summary>
    public static GameObject CreateGameObjectFromPrefab(GameObject prefab)
    {
        GameObject created = UnityEngine.Object.Instantiate(prefab);
        created.SetActive(true);
        return created;
    }

        public GameObject Use(string key, Func<GameObject> create)
    {
        return UseKey(key, create);
    }

    public GameObject Use(int key, Func<GameObject> create)
    {
        return UseKey(key, create);
    }

    public void Preallocate(string key, int count, Func<GameObject> create)
    {
        for (int i = 0; i < count; i++)
            Recycle(key, create());
    }

    public void Preallocate(int key, int count, Func<GameObject> create)
    {
        for (int i = 0; i < count; i++)
            Recycle(key, create());
    }

    public void Recycle(object key, GameObject used)
    {
        Pooled(key).Push(used);
    }

    private GameObject UseKey(object key, Func<GameObject> create)
    {
        Stack<GameObject> pooled = Pooled(key);
        while (pooled.Count > 0)
        {
            GameObject waiting = pooled.Pop();
            if (waiting != null)
                return waiting;
        }
        return create();
    }

    private Stack<GameObject> Pooled(object key)
    {
        Stack<GameObject> pooled;
        if (!_pooled.TryGetValue(key, out pooled))
        {
            pooled = new Stack<GameObject>();
            _pooled[key] = pooled;
        }
        return pooled;
    }
}
