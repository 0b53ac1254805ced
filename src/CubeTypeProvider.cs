using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cube types the garage knows, with their price and CPU load. Each type gets an inactive
/// template object whose box collider spans the type's cells (from its own cell 0,0,0 towards +x,
/// +y and +z) and which carries the colour updater; it is also the editor prefab, beside the
/// simulation prefab a battle builds the type's cubes from: the same box and colour updater, with
/// the model drawn by a child on the layer whose meshes are combined. Chassis cubes are drawn in
/// batches.
/// </summary>
internal sealed class CubeTypeProvider : ICubeCatalog
{
    private readonly Dictionary<CubeTypeID, CubeTypeData> cubeTypes = new Dictionary<CubeTypeID, CubeTypeData>();

    public CubeTypeProvider()
    {
        // id, cost, CPU, category, weapon, basic weapon, cells (x, y, z), then selectable, occluding
        // and placement faces and the faces with a connection point (U D F B L R).
        Add(1, 1.5f, 1, CubeCategory.Chassis, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "UDFBLR", "UDFBLR", "UDFBLR"); // cube
        Add(2, 1.2f, 1, CubeCategory.Chassis, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "DB", "DB", "DB");                // wedge
        Add(3, 6.35f, 3, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D");                   // wheel
        Add(4, 25.5f, 12, CubeCategory.Hardware, WeaponCategory.LaserCannon, false, 1, 1, 2, "UDFBLR", "", "", "D");           // laser
        Add(5, 4f, 6, CubeCategory.Hardware, WeaponCategory.LaserCannon, true, 1, 1, 1, "UDFBLR", "", "", "D");                // starter laser
        Add(6, 40.25f, 20, CubeCategory.Hardware, WeaponCategory.PlasmaCannon, false, 1, 2, 1, "UDFB", "", "", "D");           // plasma launcher
        // A movement part's simulation cube carries the part.
        Add(7, 3f, 2, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D").simulationCube.AddComponent<CubeAltimeter>(); // altimeter
    }

    public CubeTypeData CubeTypeDataOf(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType];
    }

    public IEnumerable<CubeTypeData> GetAllCubeTypeData()
    {
        return cubeTypes.Values;
    }

    public float uqx(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType].cubeData.cost;
    }

    public uint uqy(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType].cubeData.cpu;
    }

    /// <summary>
    /// The bonus for destroying a cube of the type: its CPU load.
    /// </summary>
    public uint GetBonus(CubeTypeID cubeType)
    {
        return uqy(cubeType);
    }

    private CubeInstance Add(uint id, float cost, uint cpu, CubeCategory category, WeaponCategory weapon, bool isBasic,
                     int cellsX, int cellsY, int cellsZ, string selectable, string occluding, string placement, string connections)
    {
        PersistentCubeData data = new PersistentCubeData();
        data.cubeType = new CubeTypeID(id);
        data.cost = cost;
        data.cpu = cpu;
        data.category = category;
        data.weaponCategory = weapon;
        data.isBasic = isBasic;
        data.isBatchable = category == CubeCategory.Chassis;
        data.selectableFaces = new CubeFaceSet(selectable);
        data.occludingFaces = new CubeFaceSet(occluding);
        data.placementFaces = new CubeFaceSet(placement);
        foreach (char face in connections)
        {
            data.connectionPoints.Add(new ConnectionPoint(Vector3.zero, FaceDirection(face)));
        }

        GameObject prefab = new GameObject(id.ToString());
        prefab.SetActive(false);
        Vector3 cells = new Vector3(cellsX, cellsY, cellsZ);
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.size = cells * AimCalculator.CubeSize;
        box.center = (cells - Vector3.one) * (AimCalculator.CubeSize * 0.5f);
        prefab.AddComponent<CubeColorUpdater>();

        GameObject simulationCube = new GameObject(id.ToString());
        simulationCube.SetActive(false);
        BoxCollider simulationBox = simulationCube.AddComponent<BoxCollider>();
        simulationBox.size = box.size;
        simulationBox.center = box.center;
        simulationCube.AddComponent<CubeColorUpdater>();
        GameObject model = new GameObject("Model");
        model.layer = LayerIds.newCombiner;
        model.AddComponent<MeshRenderer>();
        model.transform.SetParent(simulationCube.transform, false);
        CubeInstance instance = prefab.AddComponent<CubeInstance>();
        instance.simulationCube = simulationCube;
        instance.editorCube = prefab;

        CubeTypeData typeData = new CubeTypeData();
        typeData.prefab = prefab;
        typeData.cubeData = data;
        cubeTypes.Add(data.cubeType, typeData);
        return instance;
    }

    private static Vector3 FaceDirection(char face)
    {
        switch (face)
        {
            case 'U': return Vector3.up;
            case 'D': return Vector3.down;
            case 'F': return Vector3.forward;
            case 'B': return Vector3.back;
            case 'L': return Vector3.left;
            default: return Vector3.right;
        }
    }
}
