using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The machine being built in the garage. The builder places and deletes cubes here: each cube
/// goes into the machine's cube grid with an object made from its type's template, then the cube
/// placed or deleted listeners hear of it.
/// </summary>
internal sealed class SlotCatalog
{
    private Action<CubeEntity> onCubePlaced = delegate { };
    private Action<CubeEntity> onCubeDeleted = delegate { };

    [Inject]
    internal CubeEventBus Machine { private get; set; }

    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }

    public void AddCubePlacedListener(Action<CubeEntity> listener)
    {
        onCubePlaced += listener;
    }

    public void RemoveCubePlacedListener(Action<CubeEntity> listener)
    {
        onCubePlaced -= listener;
    }

    public void AddCubeDeletedListener(Action<CubeEntity> listener)
    {
        onCubeDeleted += listener;
    }

    public void RemoveCubeDeletedListener(Action<CubeEntity> listener)
    {
        onCubeDeleted -= listener;
    }

    public CubeEntity PlaceCube(CubeTypeID cubeType, Byte3 gridPosition, byte rotation)
    {
        CubeTypeData typeData = CubeCatalog.CubeTypeDataOf(cubeType);
        CubeEntity cube = new CubeEntity(typeData.cubeData, gridPosition, rotation);
        Vector3 position = ((Int3) gridPosition).ToVector3() * AimCalculator.CubeSize;
        GameObject view = UnityEngine.Object.Instantiate(typeData.prefab, position, IPlayerEntry.oym(rotation));
        view.SetActive(true);
        Machine.AddCube(cube, view);
        onCubePlaced(cube);
        return cube;
    }

    public void DeleteCube(Byte3 gridPosition)
    {
        GameObject view = Machine.GetGameObject(gridPosition);
        CubeEntity cube = Machine.RemoveCube(gridPosition);
        UnityEngine.Object.Destroy(view);
        onCubeDeleted(cube);
    }
}
