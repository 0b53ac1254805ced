using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The destroyed and damaged look of a base's or tower's cubes: the cells it draws as destroyed and
/// those it draws as damaged.
/// </summary>
internal sealed class ChunkMeshUpdater : MonoBehaviour
{
    private readonly HashSet<Byte3> destroyedCells = new HashSet<Byte3>();
    private readonly HashSet<Byte3> damagedCells = new HashSet<Byte3>();

    /// <summary>
    /// Draws the first cubes as destroyed and the second as whole again; either may be null.
    /// </summary>
    public void UpdateDestroyTexture(IEnumerable<CubeEntity> destroyed, IEnumerable<CubeEntity> restored)
    {
        if (destroyed != null)
        {
            foreach (CubeEntity cube in destroyed)
            {
                destroyedCells.Add(cube.GridPosition);
            }
        }
        if (restored != null)
        {
            foreach (CubeEntity cube in restored)
            {
                destroyedCells.Remove(cube.GridPosition);
            }
        }
    }

    /// <summary>
    /// Draws the first cubes as their hit points show them (damaged while not whole) and the second
    /// as unharmed; either may be null.
    /// </summary>
    public void UpdateDamageTexture(IEnumerable<CubeEntity> redrawn, IEnumerable<CubeEntity> repaired)
    {
        if (redrawn != null)
        {
            foreach (CubeEntity cube in redrawn)
            {
                if (cube.destroyedStage < cube.aazn)
                    damagedCells.Add(cube.GridPosition);
                else
                    damagedCells.Remove(cube.GridPosition);
            }
        }
        if (repaired != null)
        {
            foreach (CubeEntity cube in repaired)
            {
                damagedCells.Remove(cube.GridPosition);
            }
        }
    }
}
