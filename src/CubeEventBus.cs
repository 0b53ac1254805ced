using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cubes of one machine by grid cell, with their objects, telling its listeners when a cube is
/// created or destroyed.
/// </summary>
internal class CubeEventBus
{
    private readonly Dictionary<Byte3, CubeEventArgs> cells = new Dictionary<Byte3, CubeEventArgs>();
    private readonly Dictionary<Byte3, GameObject> views = new Dictionary<Byte3, GameObject>();
    private readonly HashSet<CubeEntity> cubes = new HashSet<CubeEntity>();
    private Action<Byte3, CubeEventArgs> onCubeCreated = delegate { };
    private Action<Byte3, CubeEventArgs> onCubeDestroyed = delegate { };

    public void AddCubeItemOnCreateEvent(Action<Byte3, CubeEventArgs> listener)
    {
        onCubeCreated += listener;
    }

    public void AddCubeItemOnDestroyEvent(Action<Byte3, CubeEventArgs> listener)
    {
        onCubeDestroyed += listener;
    }

    /// <summary>
    /// Null when no cube fills the cell.
    /// </summary>
    public GameObject GetGameObject(Byte3 gridPosition)
    {
        GameObject view;
        views.TryGetValue(gridPosition, out view);
        return view;
    }

    /// <summary>
    /// Every cube the machine holds now: a hidden (destroyed) cube keeps its cell but leaves this
    /// set until it is restored.
    /// </summary>
    public HashSet<CubeEntity> GetReplacementBlocks()
    {
        return cubes;
    }

    /// <summary>
    /// A cell can hold one cube: adding to a filled cell throws. The cube is joined to the cubes
    /// in the six cells beside it, and hangs from the one of them nearest the first cube.
    /// </summary>
    public void AddCube(CubeEntity cube, GameObject view)
    {
        CubeEventArgs cell = new CubeEventArgs(cube, view);
        cells.Add(cube.GridPosition, cell);
        views[cube.GridPosition] = view;
        cube.owner = view;
        cubes.Add(cube);
        JoinNeighbours(cube);
        onCubeCreated(cube.GridPosition, cell);
    }

    /// <summary>
    /// The filled cell at the grid position; an empty cell throws.
    /// </summary>
    public CubeEventArgs GetChunkBlock(Byte3 gridPosition)
    {
        return cells[gridPosition];
    }

    /// <summary>
    /// The filled cell at the grid position; null for an empty cell.
    /// </summary>
    public CubeEventArgs __nd53feac67f6bc2bc75e57441(Byte3 gridPosition)
    {
        CubeEventArgs cell;
        cells.TryGetValue(gridPosition, out cell);
        return cell;
    }

    /// <summary>
    /// Takes a destroyed cube out of the machine's cubes; its cell stays, so later hits still
    /// find it.
    /// </summary>
    public void SetBlockHidden(CubeEntity cube)
    {
        cubes.Remove(cube);
    }

    /// <summary>
    /// Puts a hidden cube back among the machine's cubes.
    /// </summary>
    public void __nb18431f49a0df3c93cbeddbb(CubeEntity cube)
    {
        cubes.Add(cube);
    }

    /// <summary>
    /// Removing from an empty cell throws.
    /// </summary>
    public CubeEntity RemoveCube(Byte3 gridPosition)
    {
        CubeEventArgs cell = cells[gridPosition];
        cells.Remove(gridPosition);
        views.Remove(gridPosition);
        cubes.Remove(cell.GetPlacedCube());
        onCubeDestroyed(gridPosition, cell);
        return cell.GetPlacedCube();
    }

    private void JoinNeighbours(CubeEntity cube)
    {
        HitVolume volume = cube.abao();
        HitVolume nearest = null;
        foreach (Byte3 cell in cube.GridPosition.Neighbours())
        {
            CubeEventArgs neighbour;
            if (!cells.TryGetValue(cell, out neighbour))
            {
                continue;
            }
            HitVolume other = neighbour.GetPlacedCube().abao();
            volume.uqd(other);
            other.uqd(volume);
            if (nearest == null || other.uqa() < nearest.uqa())
            {
                nearest = other;
            }
        }
        volume.upz(nearest);
    }
}
