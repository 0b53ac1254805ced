using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What ExpiringObjectEngine works on: a countdown timer, the lifetime after which a tracked object
/// is destroyed, and two maps of tracked objects with the time each was stamped. Stamps go into the
/// first map.
/// </summary>
internal sealed class ExpiryComponent : Svelto.ES.Legacy.IComponent
{
    private readonly Dictionary<GameObject, float> _stamped = new Dictionary<GameObject, float>();
    private readonly Dictionary<GameObject, float> _other = new Dictionary<GameObject, float>();
    private readonly float _lifetime;
    private float _timer;

    public ExpiryComponent(float lifetime)
    {
        _lifetime = lifetime;
    }

    public float __n5f94cb25b6be35adb596de59()
    {
        return _timer;
    }

    public void __n2792b786e25d3740021a9470(float timer)
    {
        _timer = timer;
    }

    public Dictionary<GameObject, float> __n94ac0be596a70e0782f188f2()
    {
        return _stamped;
    }

    public Dictionary<GameObject, float> __nb9b91ecb0a8f1a9090cdef36()
    {
        return _other;
    }

    public float __ne74c47a3276517a65a8d30e7()
    {
        return _lifetime;
    }

    public void __nd745f56e5f0f8cbce6196faf(GameObject obj, float time)
    {
        _stamped[obj] = time;
    }
}
