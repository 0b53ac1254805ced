using Svelto.IoC;
using UnityEngine;

/// <summary>
/// A weapon on a machine's cube: its firing and accuracy figures, the cube it sits on, and the action that
/// does its work. A weapon type without its own action has none. The inspector gives its hit
/// effects and its sounds; the machine's assembly gives it the battle's registries, which its
/// action reads.
/// </summary>
public abstract class BaseWeapon : MonoBehaviour
{
    internal WeaponStats WeaponStats = new WeaponStats();
    internal WeaponAccuracy weaponAccuracy = new WeaponAccuracy();
    internal CubeEntity cube;
    internal WeaponHitEffects hitEffects = new WeaponHitEffects();
    internal WeaponEffects Effects = new WeaponEffects();

    [Inject] internal ArenaLayout machineRootContainer { get; set; }
    [Inject] internal IRigidbodyProvider rigidbodyDataContainer { get; set; }
    [Inject] internal FactoryRegistry machineManager { get; set; }
    [Inject] internal GameplayRules GameplayRules { get; set; }
    [Inject] internal TargetLookupTable TargetLookupTable { get; set; }
    [Inject] internal GameRules GameRules { get; set; }
    [Inject] internal SpawnPointDirectory Machines { get; set; }
    [Inject] internal CubeDamageHandler DamageHandler { get; set; }
    [Inject] internal CommandBuilder Commands { get; set; }
    [Inject] internal GameObjectPool EffectsPool { get; set; }
    [Inject] internal IZoneService ZoneService { get; set; }
    [Inject] internal HealModifiers HealModifiers { get; set; }

    internal virtual ActionContext weapon
    {
        get { return null; }
    }

    /// <summary>
    /// Once the weapon's action is built: the object was switched on before there was an action
    /// to switch on (OnEnable found none), so the action is switched on now if the object is.
    /// </summary>
    internal void Initialize()
    {
        if (weapon != null && isActiveAndEnabled)
            weapon.OnActivated();
    }
}
