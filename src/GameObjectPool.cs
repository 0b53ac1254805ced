using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of reusable game objects, shared through the container: objects wait, inactive, under a
/// key (their prefab's name) until they are used again.
/// </summary>
internal sealed class GameObjectPool
{
    private readonly Dictionary<string, Stack<GameObject>> _waiting = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// Makes count objects ahead of time, so using them later creates nothing.
    /// </summary>
    public void Preallocate(string key, int count, Func<GameObject> create)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = create();
            go.SetActive(false);
            Recycle(key, go);
        }
    }

    /// <summary>
    /// A waiting object under the key, or a new one when none waits; the caller activates it.
    /// </summary>
    public GameObject Use(string key, Func<GameObject> create)
    {
        Stack<GameObject> waiting;
        if (_waiting.TryGetValue(key, out waiting))
        {
            while (waiting.Count > 0)
            {
                GameObject go = waiting.Pop();
                if (go != null)
                {
                    return go;
                }
            }
        }
        return create();
    }

    /// <summary>
    /// Puts an object back under the key; one already waiting there is not added twice.
    /// </summary>
    public void Recycle(string key, GameObject go)
    {
        Stack<GameObject> waiting;
        if (!_waiting.TryGetValue(key, out waiting))
        {
            waiting = new Stack<GameObject>();
            _waiting.Add(key, waiting);
        }
        if (!waiting.Contains(go))
        {
            waiting.Push(go);
        }
    }
}
