using UnityEngine;

/// <summary>
/// Facts about a machine: the centre and size of its cubes in the machine's own space, and the
/// centre marker and camera pivot placed under it at spawn.
/// </summary>
internal sealed class MachineInfo
{
    /// <summary>
    /// A machine with a mega module needs a mega spawn point.
    /// </summary>
    public bool hasMegaModule;
    public Vector3 MachineCenter;
    public Vector3 MachineSize;
    public Transform centerTransform;
    public Transform cameraPivotTransform;
}
