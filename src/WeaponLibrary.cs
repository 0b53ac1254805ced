using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapons of every spawned machine by the key of their cube's cell, as the replay of other
/// players' shots looks them up: filled when a machine is built, anew when it is built again.
/// </summary>
internal sealed class WeaponLibrary : IInjectionListener, IWaitForFrameworkDestruction
{
    private readonly Dictionary<int, Dictionary<uint, WeaponBase>> _weapons = new Dictionary<int, Dictionary<uint, WeaponBase>>();

    [Inject]
    internal GameEventSource MachineEvents { private get; set; }

    void IInjectionListener.OnDependenciesInjected()
    {
        MachineEvents.AddEntityBuiltListener(OnEntityBuilt);
    }

    public void OnFrameworkDestroyed()
    {
        MachineEvents.RemoveEntityBuiltListener(OnEntityBuilt);
    }

    /// <summary>
    /// A machine never built throws.
    /// </summary>
    public Dictionary<uint, WeaponBase> GetWeapons(int machineId)
    {
        return _weapons[machineId];
    }

    private void OnEntityBuilt(EntityBuildArgs args)
    {
        Dictionary<uint, WeaponBase> weapons = new Dictionary<uint, WeaponBase>();
        MachineContext machine = args.machineInfo;
        for (int i = 0; i < machine.Cubes.Count; i++)
        {
            CubeEntity cube = machine.Cubes[i];
            WeaponCategory category = cube.GetCubeData().weaponCategory;
            if (category == WeaponCategory.None || category == WeaponCategory.NotAWeapon)
                continue;
            GameObject cubeObject = machine.Registry.GetGameObject(cube.GridPosition);
            BaseWeapon weapon = cubeObject != null ? cubeObject.GetComponentInChildren<BaseWeapon>() : null;
            weapons[cube.GridPosition.GridKey()] = new MachineWeapon(category, weapon != null ? weapon.WeaponStats : null);
        }
        _weapons[args.playerId] = weapons;
    }
}
