using System.Collections.Generic;
using Svelto.Ticker;

/// <summary>
/// Hits on team bases and fusion towers whose effect waits on the server: sending a batch starts
/// the wait for its target type, the server's batch for that type ends it, and a wait the server
/// leaves unanswered ends by itself after MaxWait seconds.
/// </summary>
internal sealed class DelayedEffectTicker : ITickable
{
    const float MaxWait = 1f;

    readonly Dictionary<TargetType, float> _waiting = new Dictionary<TargetType, float>(new TargetTypeComparer());

    public void Activate(object payload, TargetType targetType)
    {
        _waiting[targetType] = 0f;
    }

    public void Deactivate(object payload, TargetType targetType)
    {
        _waiting.Remove(targetType);
    }

    public void Tick(float deltaSec)
    {
        foreach (TargetType targetType in new List<TargetType>(_waiting.Keys))
        {
            float waited = _waiting[targetType] + deltaSec;
            if (waited >= MaxWait)
                _waiting.Remove(targetType);
            else
                _waiting[targetType] = waited;
        }
    }
}
