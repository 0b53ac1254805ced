using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The destroyed look of a base's or tower's cubes: the cells it draws as destroyed.
/// </summary>
internal sealed class ChunkMeshUpdater : MonoBehaviour
{
    private readonly HashSet<Byte3> destroyedCells = new HashSet<Byte3>();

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
}
