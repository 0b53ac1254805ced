using System;
using Fabric;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Shows a level-up on the machine of the player who levelled up: the registered effect, from the
/// pool, at the machine's root, and its sound.
/// </summary>
internal sealed class OverclockerGraphicalEffects : IInjectionListener, IWaitForFrameworkDestruction
{
    private Simulation.OverclockLevelUpEffectData _effectData;

    [Inject] internal OverclockerEvents Overclocker { private get; set; }
    [Inject] internal ArenaLayout Machines { private get; set; }
    [Inject] internal GameObjectPool Pool { private get; set; }

    void IInjectionListener.OnDependenciesInjected()
    {
        Overclocker.OnLevelUp += OnLevelUp;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Overclocker.OnLevelUp -= OnLevelUp;
    }

    public void RegisterLevelUpEffectData(Simulation.OverclockLevelUpEffectData data)
    {
        _effectData = data;
    }

    /// <summary>
    /// Nothing shows before the effect is registered, nor for a player with no machine.
    /// </summary>
    private void OnLevelUp(int playerId, uint level, OverclockerLevelData data)
    {
        GameObject machine = Machines.GetObject(TargetType.Player, playerId);
        if (_effectData == null || machine == null)
            return;
        GameObject prefab = _effectData.overclockEffectPrefab;
        GameObject effect = Pool.Use(prefab.name, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, prefab, true, true));
        effect.transform.position = machine.transform.position;
        effect.SetActive(true);
        EventManager.Instance.PostEvent(_effectData.audioEffectName, EventAction.PlaySound, null, effect);
    }
}
