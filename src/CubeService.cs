using System;
using Svelto.IoC;

/// <summary>
/// Changes the machine's cubes for the battle.
/// </summary>
internal sealed class CubeService
{
    [Inject] internal CubeEventBus Cubes { private get; set; }

    /// <summary>
    /// Removes the cube in that cell (an empty cell throws), then calls back.
    /// </summary>
    public void RemoveCube(Byte3 cell, Action onRemoved)
    {
        Cubes.RemoveCube(cell);
        onRemoved();
    }
}
