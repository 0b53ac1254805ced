/*
 * Builds an AI-driven machine in the scene from serialized model and color bytes. On injection it
 * requests the color palette; success stores the palette, failure stores the service behaviour for
 * OnFrameworkInitialized to log and show in an error window. SpawnMachine assembles the cubes,
 * splits their rendering by batchability, builds the compound body and weapons, colors parts from
 * the palette, adds a mind and trackers when there are cubes, places the machine at a spawn node
 * facing the next node, and finally runs a start command. The palette must already be loaded when
 * SpawnMachine runs, since coloring indexes into it.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class MachineSpawner2 :
    IInjectionListener, IWaitForFrameworkInitialization
{
    private ColorPaletteData _colorPalette;
    private ServiceBehaviour _serviceBehaviour;

    public void OnDependenciesInjected()
    {
        var getColorPalette = ServiceRequestFactory.Create<ColorLoadRequest>();
        getColorPalette.SetAnswer(new ServiceAnswer<ColorPaletteData>(OnColorPaletteLoaded, OnColorPaletteLoadError));
        getColorPalette.Execute();
    }

    public void OnFrameworkInitialized()
    {
        // A non-null field means the palette request failed. Clearing it afterwards keeps a later
        // call from reporting the same failure again.
        if (_serviceBehaviour != null)
        {
            if (_serviceBehaviour.exceptionThrown != null)
                Debug.LogException(_serviceBehaviour.exceptionThrown);
            else
                Debug.LogException(
                    new Exception("Game configuration failed. Check client log for more information."));

            ErrorWindow.ShowStandardErrorWindow(_serviceBehaviour);
            _serviceBehaviour = null;
        }
    }

    [Inject]
    internal MachineFactory MachineFactory { get; set; }

    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }

    [Inject]
    internal ICubeFactory CubeFactory { private get; set; }

    [Inject]
    internal CubeTypeProvider SpawnHelper { private get; set; }

    [Inject]
    internal CubeBinder CubeBinder { private get; set; }

    [Inject]
    internal CommandBuilder CommandBuilder { private get; set; }

    [Inject]
    internal IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

    [Inject]
    internal ITicker Ticker { private get; set; }

    [Inject]
    internal TargetingTicker SceneData { private get; set; }

    [Inject]
    internal MachineMover MachineMover { private get; set; }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    internal GroundHeightProvider MovementPlanner { private get; set; }
    /// <summary>
    /// The same dictionary instance is passed to every MachineAssembler this spawner creates.
    /// </summary>
    private Dictionary<CubeTypeID, GameObject> _cubeTypePrefabs = new Dictionary<CubeTypeID, GameObject>();

    /// <summary>
    /// model and colors are the serialized cube layout and color data. aiLevel becomes the mind's
    /// aiIndex and is passed to the start command.
    /// </summary>
    public void SpawnMachine(byte[] model, byte[] colors, string aiName, string machineName, int aiLevel)
    {
        var gameData = new RobotBuildConfig();
        gameData.Chassis = new MachineAI();
        gameData.DefaultName = machineName;
        gameData.Category = WeaponCategory.LaserCannon;
        // The spawn node supplies the start position and, through NextNode, both the initial
        // facing and the mind's first path target.
        var hallway = MachineFactory.GetSpawnNode(false);

        var aiMachine = new MachineContext();
        aiMachine.Model = new MachineModel(model);
        aiMachine.Model.SetColorData(colors);

        var assembler = new MachineAssembler(CubeFactory, CubeCatalog, SpawnHelper, _cubeTypePrefabs, MovementPlanner);
        aiMachine.Registry = new CubeRegistry();
        aiMachine.Info = new MachineInfo();
        aiMachine.Cubes = new FasterList<CubeEntity>();
        // Assemble is handed the fresh registry, info and cube list, and the loop below reads the
        // cubes and their GameObjects back from them.
        var assembly = assembler.Assemble(aiMachine.Model.GetCubes(), aiMachine.Registry, aiMachine.Info, aiMachine.Cubes, TargetType.Player);
        SetGameData(gameData);

        // Each cube adds exactly one transform and at most one binding, so the cube count sizes
        // both lists.
        int count = aiMachine.Cubes.Count;
        aiMachine.Transforms = new FasterList<Transform>(count);
        var batchableTransforms = new FasterList<AnchorBinding>(count);
        aiMachine.Renderers = new FasterList<Renderer>();
        var em = aiMachine.Cubes.GetEnumerator();
        while (em.MoveNext())
        {
            var ct = em.Current;
            var cube = aiMachine.Registry.GetGameObject(ct.GridPosition);
            var t = cube.transform;
            // Batchable cubes are bound for ButtonAssigner to handle later. Other cubes add their
            // own renderers directly, inactive ones included.
            if (ct.GetCubeData().isBatchable)
            {
                batchableTransforms.Add(new AnchorBinding(t, ct));
            }
            else
            {
                aiMachine.Renderers.AddRange(cube.GetComponentsInChildren<Renderer>(true));
            }

            aiMachine.Transforms.Add(t);

            SetMachineLayers(t);
            AssignMachinePartRenderer(cube, ct);
        }

        var bounds = BoundsUtility.GetBounds(aiMachine.Transforms);
        var hallwayPosition = hallway.position;

        var enemy = MachineComponentBuilder.CreateMachine(aiMachine, aiMachine.Transforms, aiMachine.Cubes,
            Vector3.zero, Vector3.zero, Quaternion.identity, MonoBehaviourFactory, aiMachine.Registry, TargetType.Player);

        assembly.Weapons.Setup(LayerIds.machine, 4f, enemy.Root.transform);
        enemy.Root.gameObject.AddComponent<AIWeaponRaycast>();
        MachineComponentBuilder.AttachWeaponManagerSecondary(CubeBinder, MonoBehaviourFactory, aiMachine, enemy.Root.gameObject);

        aiMachine.Bodies = new List<CompoundBody>
        {
            enemy
        };

        aiMachine.Weapons = assembly.Weapons;
        aiMachine.CompoundCollider = enemy.CompoundCollider;
        aiMachine.CompoundCollider.SetActive(false);
        aiMachine.CompoundCollider.SetActive(true);
        var aiClone = ButtonAssigner.Assign(_colorPalette, enemy.Root.transform, batchableTransforms, TargetType.Player);

        aiMachine.Renderers.AddRange(aiClone.GetComponentsInChildren<Renderer>(true));
        // Because height starts at float.MaxValue, the check below always sets it to the root's y.
        float height = float.MaxValue;
        Simulation.AutomaticButtonAssignment autoButtonAssignment = new Simulation.AutomaticButtonAssignment();
        autoButtonAssignment.PopulateCubeControls(aiMachine.Transforms);

        float h = enemy.Root.position.y;
        if (h < height)
        {
            height = h;
        }

        var gameObject = enemy.Root.gameObject;
        gameObject.name = machineName;

        gameObject.AddComponent<LocallyControlTeleportAway>();
        // Example: root y 0, bounds[0].y −1.5 and clearance 0.5 raise the spawn point by max(0 +
        // 1.5 + 0.5, 0) = 2. The max with 0 means it is never lowered.
        hallwayPosition.y += Mathf.Max(height - bounds[0].y + AimCalculator.GetGroundClearance(2f, TargetType.Player), 0);
        // The mind and the trackers are added only when at least one cube was assembled.
        if (aiMachine.Cubes.Count > 0)
        {
            var mind = MachineFactory.AddMind(gameObject, aiMachine.Transforms, gameData, float.MaxValue, 10, 0.4f);
            // The mind starts heading toward the node after the spawn node.
            mind.nextPathNode = hallway.NextNode;
            mind.aiIndex = aiLevel;

            var energy = new EnergyTracker();
            energy.Inject(enemy.Root, mind.moveMachine.GetMachineBoundaries(), Ticker);

            var shield = new ShieldTracker();
            shield.Inject(enemy.Root, Ticker);

            var weaponTracker = new WeaponTracker();
            weaponTracker.Inject(enemy.Root, mind.moveMachine.GetMachineBoundaries(), Ticker);

            var raycastTracker = new RaycastTracker();
            raycastTracker.Inject(gameObject, Ticker);
        }

        var part = gameObject.transform;
        // CreateLocators stores the new center and camera pivot transforms back on aiMachine.Info.
        CreateLocators(part, aiMachine.Info);

        // The placement goes on the compound collider's transform, and the facing runs from the
        // spawn node toward its next node.
        var rotation = Quaternion.LookRotation(hallway.NextNode.position - hallway.position);

        enemy.CompoundCollider.transform.position = hallwayPosition;
        enemy.CompoundCollider.transform.rotation = rotation;

        MachineMover.Attach(enemy.Root, aiMachine.Registry, true);

        Utility.Console.Log("Created enemy AI: " + aiLevel);
        // The start command runs last, after the machine is placed and attached to the mover.
        var cmd = CommandBuilder.Build<MachineStartCommand>().Setup(aiLevel, 1, machineName, aiMachine);
        cmd.Execute();
    }

    /// <summary>
    /// Both locators are parented to the machine with local positions, so they move with it.
    /// Example: MachineCenter (0,1,0) and MachineSize.z 6 put the pivot at (0,1,0.9996).
    /// </summary>
    void CreateLocators(Transform machine, MachineInfo matchInfo)
    {
        GameObject center = new GameObject("machineCenter");
        var cTransform = center.transform;

        center.AddComponent<Simulation.MachineCenter>();

        cTransform.parent = machine;
        cTransform.localPosition = matchInfo.MachineCenter;
        matchInfo.centerTransform = cTransform;

        GameObject cameraPivotObj = new GameObject("cameraPivot");
        cTransform = cameraPivotObj.transform;
        cTransform.parent = machine;
        Vector3 inTheEyeOffset = new Vector3(0, 0, matchInfo.MachineSize.z * 0.1666f);
        cTransform.localPosition = matchInfo.MachineCenter + inTheEyeOffset;
        matchInfo.cameraPivotTransform = cTransform;
    }

    private void AssignMachinePartRenderer(GameObject cube, CubeEntity ct)
    {
        // Batchable cubes only get a diffuse color value, while others get a
        // MachinePartColorUpdater initialized with the whole palette entry; both index the palette
        // by the cube's ColorIndex.
        if (ct.GetCubeData().isBatchable)
        {
            ct.Color = _colorPalette[ct.ColorIndex].diffuse;
        }
        else
        {
            var renderer = cube.AddComponent<Simulation.MachinePartColorUpdater>();
            renderer.Initialize(_colorPalette[ct.ColorIndex]);
        }
    }

    /// <summary>
    /// Children on the newCombiner layer move to machineInvisible. The collider pass runs second,
    /// so a collider's object ends on the machine layer unless its layer is machineCenter.
    /// </summary>
    private void SetMachineLayers(Transform t)
    {
        var childrenT = t.GetComponentsInChildren<Transform>();

        foreach (var tr in childrenT)
        {
            if (tr.gameObject.layer == LayerIds.newCombiner)
                tr.gameObject.layer = LayerIds.machineInvisible;
        }

        var childrenC = t.GetComponentsInChildren<Collider>();

        foreach (var collider in childrenC)
        {
            if (collider.gameObject.layer != LayerIds.machineCenter)
                collider.gameObject.layer = LayerIds.machine;
        }
    }

    private void SetGameData(RobotBuildConfig gameData)
    {
        // Index is cast to uint for the record, which is then registered under the config's
        // default name.
        MachineRecord singlePlayerData = new MachineRecord(gameData.DefaultName, gameData.Category, (uint) gameData.Index,
            gameData.Model);

        ImpactContext.Add(singlePlayerData, gameData.DefaultName);
    }

    private void OnColorPaletteLoaded(ColorPaletteData colorPalette)
    {
        // Stored for AssignMachinePartRenderer, which reads it during every spawn.
        _colorPalette = colorPalette;
    }

    private void OnColorPaletteLoadError(ServiceBehaviour serviceBehaviour)
    {
        // Kept until OnFrameworkInitialized reports it.
        _serviceBehaviour = serviceBehaviour;
    }
}
