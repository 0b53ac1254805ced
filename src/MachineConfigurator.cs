using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The machines configured for their owners: each owner's machine cubes, as its setup message
/// handed them over.
/// </summary>
internal sealed class MachineConfigurator
{
    private readonly Dictionary<int, FasterList<CubeEntity>> _machines = new Dictionary<int, FasterList<CubeEntity>>();

    /// <summary>
    /// A machine configured again for the same owner replaces the earlier one.
    /// </summary>
    public void __n67ae3c914475c98d623427e2(FasterList<CubeEntity> cubes, int ownerId)
    {
        _machines[ownerId] = cubes;
    }
}
