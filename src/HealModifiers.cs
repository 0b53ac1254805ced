using System.Collections.Generic;

/// <summary>
/// How much more healing each machine takes, by its slot: a nano beam heals it by the larger of
/// its own boost and this. A machine with none set takes no more than the beam's boost gives.
/// </summary>
internal sealed class HealModifiers
{
    private readonly Dictionary<int, float> _multipliers = new Dictionary<int, float>();

    public void SetHealMultiplier(int machineIndex, float multiplier)
    {
        _multipliers[machineIndex] = multiplier;
    }

    public float GetHealMultiplier(int machineIndex)
    {
        float multiplier;
        return _multipliers.TryGetValue(machineIndex, out multiplier) ? multiplier : 0f;
    }
}
