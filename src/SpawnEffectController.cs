using System;
using UnityEngine;

/// <summary>
/// The effect a machine spawns in: it grows to the machine's size, plays for its duration, then
/// tells whoever started it and switches itself off.
/// </summary>
internal sealed class SpawnEffectController : MonoBehaviour
{
    public float duration = 1.5f;

    private float _remaining;
    private Action _onComplete;

    public void StartSpawnEffect(float size, Action onComplete)
    {
        transform.localScale = Vector3.one * size;
        _remaining = duration;
        _onComplete = onComplete;
    }

    void Update()
    {
        if (_onComplete == null)
            return;
        _remaining -= Time.deltaTime;
        if (_remaining > 0f)
            return;
        Action onComplete = _onComplete;
        _onComplete = null;
        onComplete();
        gameObject.SetActive(false);
    }
}
