/*
 * Destroys game objects announced by the injected GameObjectNotifier once they have been stored
 * long enough. Each object is stamped with Time.time into the single ExpiryComponent the engine
 * holds. Each Tick lowers one component value, then sweeps two of the component's
 * GameObject-to-time dictionaries and removes and destroys every entry whose age has reached the
 * component's threshold.
 */
using Svelto.ES.Legacy;
using Svelto.Ticker;
using System.Collections.Generic;
using System;
using Svelto.IoC;
using UnityEngine;

sealed class ExpiringObjectEngine : IInjectionListener, IEngine, ITickable
{
    public ExpiringObjectEngine()
    {
    }

    /// <summary>
    /// The listener is added only here, because Notifier is still null until injection has run.
    /// </summary>
    void IInjectionListener.OnDependenciesInjected()
    {
        Notifier.AddListener(RegisterObject);
    }

    [Inject]
    GameObjectPool Pool
    {
        get
        {
            return _pool;
        }
        set
        {
            _pool = value;
        }
    }

    [Inject]
    TimeSource Clock
    {
        get
        {
            return _clock;
        }
        set
        {
            _clock = value;
        }
    }

    [Inject]
    GameObjectNotifier Notifier
    {
        get
        {
            return _notifier;
        }
        set
        {
            _notifier = value;
        }
    }

    public Type[] AcceptedComponents()
    {
        return new Type[]
        {
            typeof(ExpiryComponent)
        };
    }

    /// <summary>
    /// Only one component is held, so adding another ExpiryComponent replaces it. Remove clears the
    /// field for any ExpiryComponent passed, not only the held one.
    /// </summary>
    public void Add(IComponent entityComponent)
    {
        if (entityComponent is ExpiryComponent)
        {
            _component = entityComponent as ExpiryComponent;
        }
    }

    public void Remove(IComponent entityComponent)
    {
        if (entityComponent is ExpiryComponent)
        {
            _component = null;
        }
    }

    /// <summary>
    /// Needs a component to have been added. The value is lowered only while above zero, so one
    /// step can take it below zero: 0.01 minus a delta of 0.02 gives -0.01.
    /// </summary>
    public void Tick(float deltaSec)
    {
        if (_component.__n5f94cb25b6be35adb596de59() > 0f)
        {
            _component.__n2792b786e25d3740021a9470(_component.__n5f94cb25b6be35adb596de59() - deltaSec);
        }
        ExpireFromSecondary();
        ExpireFromPrimary();
    }

    private void ExpireFromPrimary()
    {
        Dictionary<GameObject, float> dictionary = _component.__n94ac0be596a70e0782f188f2();
        RemoveExpired(dictionary);
    }

    private void ExpireFromSecondary()
    {
        Dictionary<GameObject, float> dictionary = _component.__nb9b91ecb0a8f1a9090cdef36();
        RemoveExpired(dictionary);
    }

    /// <summary>
    /// Keys are gathered into _toRemove and removed after the enumeration ends, because changing a
    /// Dictionary while enumerating it throws InvalidOperationException. An entry stamped at 10
    /// with a threshold of 5 goes once Time.time reaches 15. Keys equal to null, as destroyed Unity
    /// objects are, stay in place.
    /// </summary>
    private void RemoveExpired(Dictionary<GameObject, float> boostedCaches)
    {
        if (boostedCaches.Count > 0)
        {
            float time = Time.time;
            Dictionary<GameObject, float>.Enumerator enumerator = boostedCaches.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<GameObject, float> keyValuePair = enumerator.Current;
                    if (keyValuePair.Key != null && time - keyValuePair.Value >= _component.__ne74c47a3276517a65a8d30e7())
                    {
                        _toRemove.Add(keyValuePair.Key);
                    }
                }
            }
            finally
            {
                enumerator.Dispose();
            }
            if (_toRemove.Count > 0)
            {
                for (int i = 0; i < _toRemove.Count; i++)
                {
                    GameObject gameObject = _toRemove[i];
                    boostedCaches.Remove(gameObject);
                    UnityEngine.Object.Destroy(gameObject);
                }
                _toRemove.Clear();
            }
        }
    }

    private void RegisterObject(GameObject obj)
    {
        _component.__nd745f56e5f0f8cbce6196faf(obj, Time.time);
    }

    private ExpiryComponent _component;
    private GameObjectPool _pool;
    private List<GameObject> _toRemove = new List<GameObject>();
    private TimeSource _clock;
    private GameObjectNotifier _notifier;
}
