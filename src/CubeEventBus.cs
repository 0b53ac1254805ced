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
    /// Every cube the machine holds now.
    /// </summary>
    public HashSet<CubeEntity> GetReplacementBlocks()
    {
        return cubes;
    }

    /// <summary>
    /// A cell can hold one cube: adding to a filled cell throws.
    /// </summary>
    public void AddCube(CubeEntity cube, GameObject view)
    {
        CubeEventArgs cell = new CubeEventArgs(cube);
        cells.Add(cube.GridPosition, cell);
        views[cube.GridPosition] = view;
        cubes.Add(cube);
        onCubeCreated(cube.GridPosition, cell);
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
}
