using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Finds what a machine aims at: the weapon raycast on the machine's objects, by the machine's id.
/// </summary>
internal sealed class WeaponRaycastContainer
{
    [Inject]
    internal ArenaLayout Machines { private get; set; }

    /// <summary>
    /// Null for a machine with no object or nothing that aims.
    /// </summary>
    public WeaponRaycast GetWeaponRaycast(int machineId)
    {
        GameObject machine = Machines.GetObject(TargetType.Player, machineId);
        return machine != null ? machine.GetComponentInChildren<WeaponRaycast>() : null;
    }
}
