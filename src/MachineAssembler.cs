using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Builds a stored machine's cubes: each cube's object comes from the cube factory, placed on its
/// grid cell (a cell is the cube size wide) in its orientation, and its entity joins the machine's
/// registry and cube list. The machine's centre and size in its own space follow from the cells
/// its cubes stand on.
/// </summary>
internal sealed class MachineAssembler
{
    private readonly ICubeFactory _cubeFactory;
    private readonly ICubeCatalog _cubeCatalog;

    public MachineAssembler(ICubeFactory cubeFactory, ICubeCatalog cubeCatalog, CubeTypeProvider cubeTypes,
                            Dictionary<CubeTypeID, GameObject> templates, GroundHeightProvider groundHeights)
    {
        _cubeFactory = cubeFactory;
        _cubeCatalog = cubeCatalog;
    }

    public CubeAssembly Assemble(FasterList<StoredCube> storedCubes, CubeEventBus registry, MachineInfo info,
                                 FasterList<CubeEntity> cubes, TargetType targetType)
    {
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = -min;
        for (int i = 0; i < storedCubes.Count; i++)
        {
            StoredCube stored = storedCubes[i];
            PersistentCubeData data = _cubeCatalog.CubeTypeDataOf(stored.type).cubeData;
            Vector3 cell = new Vector3(stored.cell.x, stored.cell.y, stored.cell.z);
            GameObject cubeObject = _cubeFactory.BuildCube(stored.type, cell * AimCalculator.CubeSize,
                                                           IPlayerEntry.oym(stored.rotation), targetType);
            CubeEntity cube = new CubeEntity(data, stored.cell, stored.rotation);
            cube.ColorIndex = stored.colorIndex;
            registry.AddCube(cube, cubeObject);
            cubes.Add(cube);
            min = Vector3.Min(min, cell);
            max = Vector3.Max(max, cell);
        }

        // A machine of cells 0 to 2 along x is three cubes long, centred on cell 1.
        if (storedCubes.Count > 0)
        {
            info.MachineCenter = (min + max) * (AimCalculator.CubeSize * 0.5f);
            info.MachineSize = (max - min + Vector3.one) * AimCalculator.CubeSize;
        }

        CubeAssembly assembly = new CubeAssembly();
        assembly.Weapons = new MovementState();
        assembly.Weapons.xil(cubes);
        return assembly;
    }
}
