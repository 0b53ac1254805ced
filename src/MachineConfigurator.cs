using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The machines configured for their owners: each owner's machine cubes, as its setup message
/// handed them over, and the parts of each owner's machine that take the owner's buffs.
/// </summary>
internal sealed class MachineConfigurator
{
    private readonly Dictionary<int, FasterList<CubeEntity>> _machines = new Dictionary<int, FasterList<CubeEntity>>();
    private readonly Dictionary<int, List<ny>> _buffed = new Dictionary<int, List<ny>>();

    /// <summary>
    /// A machine configured again for the same owner replaces the earlier one.
    /// </summary>
    public void __n67ae3c914475c98d623427e2(FasterList<CubeEntity> cubes, int ownerId)
    {
        _machines[ownerId] = cubes;
    }

    /// <summary>
    /// A part that takes its owner's buffs, filed under the owner it names.
    /// </summary>
    public void __n3162d38fd7037cf83f4df9cd(ny part)
    {
        List<ny> parts;
        if (!_buffed.TryGetValue(part.__neb8d054149ba58622b82da11(), out parts))
        {
            parts = new List<ny>();
            _buffed.Add(part.__neb8d054149ba58622b82da11(), parts);
        }
        parts.Add(part);
    }
}
