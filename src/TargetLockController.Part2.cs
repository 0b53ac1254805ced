using UnityEngine;

internal partial class TargetLockController
{
    /// <summary>
    /// How far the energy for the next rocket has built up: 1 once there is a rocket's cost.
    /// </summary>
    public float GetChargeProgress()
    {
        if (_manaCostPerRocket <= 0f)
            return 1f;
        return Mathf.Clamp01(_mana / _manaCostPerRocket);
    }
}
