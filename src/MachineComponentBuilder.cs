using Svelto.DataStructures;
using Svelto.Factories;
using UnityEngine;

/// <summary>
/// Puts a machine together from its assembled cubes: its compound body, and the weapon manager on
/// its object, local for the player's own machine and secondary for the others. The weapons on
/// its cubes get the battle's registries and their triggers (a tesla ram its registries only); the
/// local machine also gets its fire timing (the rail
/// guns' charge) and what it aims at.
/// </summary>
internal static class MachineComponentBuilder
{
    /// <summary>
    /// The cubes keep their places in the machine's own space under the body; the point
    /// spawnPosition - centeringOffset of that space lands on spawnPosition, with the machine turned
    /// by spawnRotation about it.
    /// </summary>
    public static CompoundBody CreateMachine(MachineContext context, FasterList<Transform> transforms, FasterList<CubeEntity> cubes,
                                             Vector3 centeringOffset, Vector3 spawnPosition, Quaternion spawnRotation,
                                             IMonoBehaviourFactory factory, CubeEventBus registry, TargetType targetType)
    {
        return CompoundBodyBuilder.CreateCompound(transforms, cubes, centeringOffset, spawnPosition, spawnRotation, registry, targetType);
    }

    public static void AttachWeaponManager(CubeBinder binder, IMonoBehaviourFactory factory, MachineContext context, GameObject machine)
    {
        Attach(binder, factory, context, machine).isLocal = true;
        machine.AddComponent<WeaponRaycast>();
        factory.Build(() => machine.AddComponent<Simulation.FireTimingMonoBehaviour>());
    }

    public static void AttachWeaponManagerSecondary(CubeBinder binder, IMonoBehaviourFactory factory, MachineContext context, GameObject machine)
    {
        Attach(binder, factory, context, machine);
    }

    private static WeaponManager Attach(CubeBinder binder, IMonoBehaviourFactory factory, MachineContext context, GameObject machine)
    {
        WeaponManager manager = factory.Build(() => machine.AddComponent<WeaponManager>());
        binder.BindWeapons(manager, context.Cubes, context.Registry);
        foreach (GameObject weaponObject in manager.weapons)
        {
            BaseWeapon weapon = weaponObject.GetComponent<BaseWeapon>();
            if (weapon != null && factory.Build(() => weapon).weapon != null)
                weapon.weapon.fireInput = new FireInput();
            Simulation.CubeTeslaRam ram = weaponObject.GetComponentInChildren<Simulation.CubeTeslaRam>(true);
            if (ram != null)
                factory.Build(() => ram);
        }
        return manager;
    }
}
