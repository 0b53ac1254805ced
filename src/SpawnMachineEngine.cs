/*
 * Builds machines from a model's cube list into physics bodies in the scene, with separate entry
 * points for the local player, other machines, team bases and fusion towers, plus a small check of
 * game-mode availability at the end. Each spawn method follows the same order: a MachineAssembler
 * fills context.Cubes, PopulateBatchableSharedCubeData derives the transform, renderer and batch
 * lists from them, a layer pass retags the colliders, CreateMachineBody builds the body, and
 * ButtonAssigner.Assign combines the batchable cubes. The color palette is requested once, when
 * dependencies are injected, and every spawn reads it. A failure of that request is held until
 * framework initialization reports it. Weapons are wired later, when the injected GameEventSource
 * reports that an entity was built.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Receives its collaborators through the [Inject] setters below and reads them only through the
/// private getters, so every spawn method depends on injection having completed first.
/// </summary>
internal sealed class MachineSpawner : IInjectionListener, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Stays null until the color request answers with success; SetBatchedMachineData and every
    /// ButtonAssigner.Assign call index or pass this palette.
    /// </summary>
    private ColorPaletteData                         colorPaletteInfo;
    /// <summary>
    /// Set by the failure branch of the color request and cleared once OnFrameworkInitialized has
    /// logged it and shown the error window.
    /// </summary>
    private ServiceBehaviour                         exceptionService;
    private ICubeFactory                             _cubeFactory;
    private ICubeCatalog                             _cubeCatalog;
    private Svelto.Factories.IMonoBehaviourFactory   _monoBehaviourFactory;
    private CubeEventBus                             _constructionContext;
    private Svelto.Ticker.ITicker                    _ticker;
    private IServiceRequestFactory                   _serviceRequests;
    private MachineAssemblyService                   _assemblyService;
    private GameEventSource                          _readyNotifier;
    private CubeBinder                               _behaviourAttacher;
    private MachineMover                             _trackInitializer;
    private CubeTypeProvider                         _skiInitializer;
    private TargetLookupTable                        _statsProvider;
    private IStateService                            _requestHub;
    private GroundHeight                             _groundHeight;
    private GroundHeightProvider                     _groundHeightProvider;
    private MachineConfigurator                      _configurator;
    /// <summary>
    /// The same dictionary instance is handed to every MachineAssembler this class creates, so
    /// whatever it holds persists from one spawn to the next.
    /// </summary>
    private readonly Dictionary<CubeTypeID, GameObject> templatesCache = new Dictionary<CubeTypeID, GameObject>();

    /// <summary>
    ///     Handles screen errors for colors etc.. if the Game Server can't find them.
    /// </summary>
    void IInjectionListener.OnDependenciesInjected()
    {
        // Registered here so that HandleSetupMessage, and through it InitialiseWeapons, runs for
        // each entity the notifier reports as built.
        ReadyNotifier.AddEntityBuiltListener(new Action<EntityBuildArgs>(HandleSetupMessage));
        var service = ServiceRequests.Create<ColorLoadRequest>();
        // Success stores the palette; failure stores the failing service so it can be reported
        // later instead of inside this callback.
        service.SetAnswer(
            new ServiceAnswer<ColorPaletteData>(GetColourPaletteInfo_OnSuccess, f => exceptionService = f));
        service.Execute();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Only a failed color request reaches this branch; when it carries no exception, a generic
        // one is logged so the failure still shows in the log.
        if (exceptionService != null)
        {
            if (exceptionService.exceptionThrown != null)
                Debug.LogException(exceptionService.exceptionThrown);
            else
                Debug.LogException(new System.Exception("Something really wrong happened to the defence"));

            ErrorWindow.ShowStandardErrorWindow(exceptionService);
            exceptionService = null;
        }
    }

    /// <summary>
    /// Each injected property below uses a public setter and a private getter, so outside code can
    /// assign a dependency but only this class reads it.
    /// </summary>
    [Inject]
    public ICubeFactory CubeFactory
    {
        private get => _cubeFactory;
        set => _cubeFactory = value;
    }

    [Inject]
    public ICubeCatalog CubeCatalog
    {
        private get => _cubeCatalog;
        set => _cubeCatalog = value;
    }

    [Inject]
    public Svelto.Factories.IMonoBehaviourFactory MonoBehaviourFactory
    {
        private get => _monoBehaviourFactory;
        set => _monoBehaviourFactory = value;
    }

    [Inject]
    public CubeEventBus ConstructionContext
    {
        private get => _constructionContext;
        set => _constructionContext = value;
    }

    [Inject]
    public Svelto.Ticker.ITicker Ticker
    {
        private get => _ticker;
        set => _ticker = value;
    }

    [Inject]
    public IServiceRequestFactory ServiceRequests
    {
        private get => _serviceRequests;
        set => _serviceRequests = value;
    }

    [Inject]
    public MachineAssemblyService AssemblyService
    {
        private get => _assemblyService;
        set => _assemblyService = value;
    }

    [Inject]
    public GameEventSource ReadyNotifier
    {
        private get => _readyNotifier;
        set => _readyNotifier = value;
    }

    [Inject]
    public CubeBinder BehaviourAttacher
    {
        private get => _behaviourAttacher;
        set => _behaviourAttacher = value;
    }

    [Inject]
    public MachineMover TrackInitializer
    {
        private get => _trackInitializer;
        set => _trackInitializer = value;
    }

    [Inject]
    public CubeTypeProvider SkiInitializer
    {
        private get => _skiInitializer;
        set => _skiInitializer = value;
    }

    [Inject]
    public TargetLookupTable StatsProvider
    {
        private get => _statsProvider;
        set => _statsProvider = value;
    }

    [Inject]
    public IStateService RequestHub
    {
        private get => _requestHub;
        set => _requestHub = value;
    }

    [Inject]
    public GroundHeight GroundHeight
    {
        private get => _groundHeight;
        set => _groundHeight = value;
    }

    [Inject]
    public GroundHeightProvider GroundHeightProvider
    {
        private get => _groundHeightProvider;
        set => _groundHeightProvider = value;
    }

    [Inject]
    public MachineConfigurator Configurator
    {
        private get => _configurator;
        set => _configurator = value;
    }

    public void HandleSetupMessage(EntityBuildArgs args)
    {
        // args.pol is passed as the skip flag, so when it is true the Configurator step in
        // InitialiseWeapons is left out.
        InitialiseWeapons(args.playerId, args.machineInfo, args.pol);
    }

    public void SpawnPlayerMachine(ref MachineContext context, Vector3 spawnPosition, Quaternion spawnRotation, bool isLocal,
                                   out CubeAssembly cubeAssembly, out CompoundBody machineBody)
    {
        // The player machine registers its cubes with the injected ConstructionContext, while the
        // other spawn methods each create a new CubeRegistry.
        var assembler = new MachineAssembler(CubeFactory, CubeCatalog, SkiInitializer, templatesCache, GroundHeightProvider);
        context.Cubes = new FasterList<CubeEntity>();
        context.Registry = ConstructionContext;
        cubeAssembly = assembler.Assemble(context.Model.GetCubes(), ConstructionContext, context.Info, context.Cubes, TargetType.Player);

        // Used only as the starting capacity of the two lists below; their contents are filled by
        // PopulateBatchableSharedCubeData.
        var totalCubesInMachine = context.Cubes.Count;

        context.Transforms = new FasterList<Transform>(totalCubesInMachine);

        var batchableSharedCubeInformation = new FasterList<AnchorBinding>(totalCubesInMachine);
        context.Renderers = new FasterList<Renderer>();

        PopulateBatchableSharedCubeData(context, batchableSharedCubeInformation, TargetType.Player);

        // Must follow PopulateBatchableSharedCubeData, because context.Transforms is empty until
        // that call fills it.
        SetCubeLayers(context.Transforms);

        // The true argument reaches TrackInitializer.Attach; this is the only spawn path that
        // passes true.
        machineBody = CreateMachineBody(context, context.Transforms, context.Cubes, spawnPosition, spawnRotation, context.Registry, true,
                                        TargetType.Player);
        // ixr is the layer SetCubeLayers just gave this machine's colliders, so the weapon setup
        // and the collider layers agree.
        cubeAssembly.Weapons.Setup(LayerIds.ixr, 1.5f, machineBody.Root.transform);

        var parent = machineBody.Root.gameObject;

        // Runs before AddMachineScript so that machineInfo.centerTransform and
        // cameraPivotTransform are already set when the weapon manager is attached.
        CreateTransformPivotsForCamera(parent.transform, context.Info);
        AddMachineScript(context, parent);
        EnableRigidbodyPhysics(parent);

        var batchedMachinesObj = ButtonAssigner.Assign(colorPaletteInfo, parent.transform,
                                                    batchableSharedCubeInformation, TargetType.Player);

        // Batched renderers are added after the per-cube renderers, so context.Renderers ends up holding
        // both kinds.
        context.Renderers.AddRange(batchedMachinesObj.GetComponentsInChildren<Renderer>(true));

        // Last step, after renderers and batching are complete; it hands the transforms, the body
        // and the isLocal flag to AssemblyService.sbe.
        AssemblyService.sbe(context.Transforms, machineBody, context.Info, isLocal);
    }

    public void SpawnMachine(ref MachineContext context, Vector3 spawnPosition, Quaternion spawnRotation,
                             out CubeAssembly cubeAssembly, out CompoundBody machineBody)
    {
        var assembler = new MachineAssembler(CubeFactory, CubeCatalog, SkiInitializer, templatesCache, GroundHeightProvider);
        context.Registry = new CubeRegistry();
        context.Cubes = new FasterList<CubeEntity>();
        cubeAssembly = assembler.Assemble(context.Model.GetCubes(), context.Registry, context.Info, context.Cubes, TargetType.Player);

        var totalCubesInMachine = context.Cubes.Count;

        context.Transforms = new FasterList<Transform>(totalCubesInMachine);

        var batchableSharedCubeInformation = new FasterList<AnchorBinding>(totalCubesInMachine);
        context.Renderers = new FasterList<Renderer>();

        PopulateBatchableSharedCubeData(context, batchableSharedCubeInformation, TargetType.Player);

        // Unlike the player layer pass, this only moves colliders to the machine layer and leaves
        // renderer-only children on whatever layer they had.
        SetOpponentCubeLayers(context.Transforms);

        machineBody = CreateMachineBody(context, context.Transforms, context.Cubes, spawnPosition, spawnRotation, context.Registry, false,
                                        TargetType.Player);
        // The layer matches SetOpponentCubeLayers, and the 4f argument is the one the team base
        // and fusion tower also use, in place of the player's 1.5f.
        cubeAssembly.Weapons.Setup(LayerIds.machine, 4f, machineBody.Root.transform);

        var parent = machineBody.Root.gameObject;

        CreateTransformPivotsForCamera(parent.transform, context.Info);
        // Replaces the player path's EnableRigidbodyPhysics and weapon-manager call; the tracks,
        // skis, shield and ground-contact helpers are all driven by the injected Ticker.
        ConfigureMachineRigidbody(machineBody.Root);
        MachineComponentBuilder.AttachWeaponManagerSecondary(BehaviourAttacher, MonoBehaviourFactory, context, parent);

        var batchedMachinesObj = ButtonAssigner.Assign(colorPaletteInfo, parent.transform,
                                                    batchableSharedCubeInformation, TargetType.Player);

        context.Renderers.AddRange(batchedMachinesObj.GetComponentsInChildren<Renderer>(true));
    }

    /// <summary>
    /// A team base may be built from several bodies, so context.Bodies is created fresh here and this
    /// machine's body is added to it.
    /// </summary>
    public void SpawnTeamBaseMachine(ref MachineContext context, Vector3 spawnPosition, Quaternion spawnRotation,
                                     out CubeAssembly cubeAssembly)
    {
        var assembler = new MachineAssembler(CubeFactory, CubeCatalog, SkiInitializer, templatesCache, GroundHeightProvider);
        context.Registry = new CubeRegistry();
        context.Cubes = new FasterList<CubeEntity>();
        // TargetType.TeamBase is passed through assembly, batching and body creation, so
        // non-batchable team-base cubes get no MachinePartColorUpdater.
        cubeAssembly = assembler.Assemble(context.Model.GetCubes(), context.Registry, context.Info, context.Cubes, TargetType.TeamBase);

        var totalCubesInMachine = context.Cubes.Count;

        context.Transforms = new FasterList<Transform>(totalCubesInMachine);

        var batchableSharedCubeInformation = new FasterList<AnchorBinding>(totalCubesInMachine);
        context.Renderers = new FasterList<Renderer>();

        PopulateBatchableSharedCubeData(context, batchableSharedCubeInformation, TargetType.TeamBase);

        SetTeamBaseCubeLayers(context.Transforms);

        context.Bodies = new List<CompoundBody>();

        var newMachine = CreateMachineBody(context, context.Transforms, context.Cubes, spawnPosition, spawnRotation, context.Registry, false,
                                           TargetType.TeamBase);
        context.Bodies.Add(newMachine);
        // Weapons use the same iyi layer that SetTeamBaseCubeLayers assigned just before.
        cubeAssembly.Weapons.Setup(LayerIds.iyi, 4f, newMachine.Root.transform);

        // The return value is not kept, so the batched renderers are not added to
        // context.Renderers on this path.
        ButtonAssigner.Assign(colorPaletteInfo, newMachine.Root.transform, batchableSharedCubeInformation, TargetType.TeamBase);

        // Runs after batching, so it also catches any iyb-layer objects under the compound
        // collider at that point.
        SetParentOfBarrelChildren(newMachine.CompoundCollider);
    }

    /// <summary>
    /// The tower is placed at the world origin. It adds to context.Bodies without creating it, so a
    /// team base spawn, or some other caller, must have created that list first.
    /// </summary>
    public void SpawnFusionTower(ref MachineContext context, out CubeAssembly cubeAssembly, out CompoundBody machineBody)
    {
        var assembler = new MachineAssembler(CubeFactory, CubeCatalog, SkiInitializer, templatesCache, GroundHeightProvider);
        context.Registry = new CubeRegistry();
        context.Cubes = new FasterList<CubeEntity>();
        cubeAssembly = assembler.Assemble(context.Model.GetCubes(), context.Registry, context.Info, context.Cubes, TargetType.FusionTower);

        var totalCubesInMachine = context.Cubes.Count;

        context.Transforms = new FasterList<Transform>(totalCubesInMachine);

        var batchableSharedCubeInformation = new FasterList<AnchorBinding>(totalCubesInMachine);
        context.Renderers = new FasterList<Renderer>();

        PopulateBatchableSharedCubeData(context, batchableSharedCubeInformation, TargetType.FusionTower);

        SetFusionTowerCubeLayers(context.Transforms);

        // Fixed origin and identity rotation, so CreateMachineBody's centering offset is just the
        // negated bottom center, for example a center of (0,2,0) with size y 4 gives (0,0,0).
        machineBody = CreateMachineBody(context, context.Transforms, context.Cubes, Vector3.zero, Quaternion.identity, context.Registry, false,
                                        TargetType.FusionTower);
        // Throws if context.Bodies is still null at this point.
        context.Bodies.Add(machineBody);
        cubeAssembly.Weapons.Setup(LayerIds.iyk, 4f, machineBody.Root.transform);

        ButtonAssigner.Assign(colorPaletteInfo, machineBody.Root.transform, batchableSharedCubeInformation, TargetType.FusionTower);

        SetParentOfBarrelChildren(machineBody.CompoundCollider);
    }

    private void AddMachineScript(MachineContext context, GameObject machine)
    {
        // Only the player path attaches the weapon manager through this helper; SpawnMachine calls
        // AttachWeaponManagerSecondary directly.
        MachineComponentBuilder.AttachWeaponManager(BehaviourAttacher, MonoBehaviourFactory, context, machine);
    }

    private void SetCubeLayers(FasterList<Transform> tfs)
    {
        // The enumerator is disposed in the finally block, so it is released even if a
        // GetComponentsInChildren call throws part way through.
        var transformsEnumerator = tfs.GetEnumerator();

        try
        {
            while (transformsEnumerator.MoveNext())
            {
                var tf = transformsEnumerator.Current;
                // GetComponentsInChildren includes the cube's own transform as well as its
                // descendants.
                var childTransforms = tf.GetComponentsInChildren<Transform>();

                // Only children still on the newCombiner layer are moved to machineInvisible; any other layers they
                // already have are kept.
                foreach (var childTransform in childTransforms)
                    if (childTransform.gameObject.layer == LayerIds.newCombiner)
                        childTransform.gameObject.layer = LayerIds.machineInvisible;

                // This pass runs after the newCombiner pass, so a collider object first moved to
                // machineInvisible still ends up on ixr; for example a child on newCombiner with a
                // collider finishes on ixr, and a renderer-only child finishes on
                // machineInvisible.
                var childColliders = tf.GetComponentsInChildren<Collider>();

                foreach (var collider in childColliders)
                    if (collider.gameObject.layer != LayerIds.machineCenter)
                        collider.gameObject.layer = LayerIds.ixr;
            }
        }
        finally
        {
            transformsEnumerator.Dispose();
        }
    }

    private void EnableRigidbodyPhysics(GameObject machine)
    {
        // A machine without a Rigidbody is left untouched, with no error.
        var rigidbody = machine.GetComponent<Rigidbody>();

        if (rigidbody != null)
        {
            // When the hub is not yet active, the same two settings are deferred to its elk event,
            // so the body stays as it was built until that event fires.
            if (RequestHub.IsActive())
            {
                rigidbody.isKinematic = false;
                rigidbody.useGravity  = true;
            }
            else
            {
                RequestHub.elk += () =>
                {
                    rigidbody.isKinematic = false;
                    rigidbody.useGravity  = true;
                };
            }
        }
    }

    private void CreateTransformPivotsForCamera(Transform parentTransform, MachineInfo machineInfo)
    {
        // The new object is parented under the machine root at the model's center, and its
        // transform is stored back on machineInfo for later lookups.
        var newMachineCenter = new GameObject("MachineCenter");
        newMachineCenter.AddComponent<Simulation.MachineCenter>();
        var machineCenterTransform = newMachineCenter.transform;
        machineCenterTransform.parent        = parentTransform;
        machineCenterTransform.localPosition = machineInfo.MachineCenter;
        machineInfo.centerTransform          = machineCenterTransform;

        var newCam = new GameObject("CameraPivot");
        var CameraPivot = newCam.transform;
        CameraPivot.parent = parentTransform;
        // The pivot sits about one sixth of the machine's length ahead of the center on local z;
        // for example MachineSize.z of 12 gives an offset of 1.9992.
        var offset = new Vector3(0f, 0f, machineInfo.MachineSize.z * 0.1666f);
        CameraPivot.localPosition = machineInfo.MachineCenter + offset;
        machineInfo.cameraPivotTransform = CameraPivot;
    }

    private void SetOpponentCubeLayers(FasterList<Transform> tfs)
    {
        var transformsEnumerator = tfs.GetEnumerator();

        try
        {
            while (transformsEnumerator.MoveNext())
            {
                var tf = transformsEnumerator.Current;
                var childColliders = tf.GetComponentsInChildren<Collider>();

                foreach (var collider in childColliders)
                    if (collider.gameObject.layer != LayerIds.machineCenter)
                        collider.gameObject.layer = LayerIds.machine;
            }
        }
        finally
        {
            transformsEnumerator.Dispose();
        }
    }

    private void SetTeamBaseCubeLayers(FasterList<Transform> tfs)
    {
        for (var i = 0; i < tfs.Count; i++)
        {
            var tf = tfs[i];

            // Transforms carrying this tag are skipped completely, so neither their renderers nor
            // their colliders change layer.
            if (tf.CompareTag(StringDecoder.GetString(-1602773818)))
                continue;

            var childTransforms = tf.GetComponentsInChildren<Transform>();

            // Both passes here end on iyi, so every child of a non-skipped cube ends up on iyi
            // except newCombiner-free, collider-free objects and colliders already on
            // machineCenter.
            foreach (var childTransform in childTransforms)
                if (childTransform.gameObject.layer == LayerIds.newCombiner)
                    childTransform.gameObject.layer = LayerIds.iyi;

            var childColliders = tf.GetComponentsInChildren<Collider>();

            foreach (var collider in childColliders)
                if (collider.gameObject.layer != LayerIds.machineCenter)
                    collider.gameObject.layer = LayerIds.iyi;
        }
    }

    private void SetParentOfBarrelChildren(GameObject machine)
    {
        // The array is collected before any reparenting, so moving children inside the loop does
        // not change which objects are visited.
        var tsfs = machine.GetComponentsInChildren<Transform>();

        foreach (var child in tsfs)
            if (child.gameObject.layer == LayerIds.iyb)
                child.gameObject.transform.parent = machine.transform;
    }

    private void SetFusionTowerCubeLayers(FasterList<Transform> tfs)
    {
        for (var i = 0; i < tfs.Count; i++)
        {
            var tf = tfs[i];

            // Same tag skip as the team base pass; the only difference between the two methods is
            // that this one assigns iyk.
            if (tf.CompareTag(StringDecoder.GetString(-1602773818)))
                continue;

            var childTransforms = tf.GetComponentsInChildren<Transform>();

            foreach (var childTransform in childTransforms)
                if (childTransform.gameObject.layer == LayerIds.newCombiner)
                    childTransform.gameObject.layer = LayerIds.iyk;

            var childColliders = tf.GetComponentsInChildren<Collider>();

            foreach (var collider in childColliders)
                if (collider.gameObject.layer != LayerIds.machineCenter)
                    collider.gameObject.layer = LayerIds.iyk;
        }
    }

    private void PopulateBatchableSharedCubeData(MachineContext context, FasterList<AnchorBinding> batchableCubeInfo,
                                                 TargetType spawnBehaviour)
    {
        // The four locals are aliases of lists held in context, so adding to them fills the
        // context's own lists.
        var cubeEvents              = context.Registry;
        var simulationFeeds         = context.Cubes;
        var cubesInMachineTransform = context.Transforms;
        var machineRenderers        = context.Renderers;

        // This fills context.Transforms and the batch list, which later steps read, so it must run after
        // the assembler has filled context.Cubes and before the layer pass and body creation.
        for (var i = simulationFeeds.Count - 1; i >= 0; --i)
        {
            // Walks the cubes from last to first, so context.Transforms ends up in reverse order;
            // cubes A, B, C give transforms C, B, A.
            var simulationFeed  = simulationFeeds[i];
            // Each cube's scene object is found by its grid position in the registry the spawn
            // method just assembled into.
            var buildGameObject = cubeEvents.GetGameObject(simulationFeed.GridPosition);
            var cubeTransform   = buildGameObject.transform;

            // Batchable cubes are left for ButtonAssigner.Assign to combine; only non-batchable cubes
            // put their own renderers into context.Renderers straight away.
            if (simulationFeed.GetCubeData().isBatchable == true)
                batchableCubeInfo.Add(new AnchorBinding(cubeTransform, simulationFeed));
            else
                machineRenderers.AddRange(buildGameObject.GetComponentsInChildren<Renderer>(true));

            cubesInMachineTransform.Add(cubeTransform);

            // Called for every cube, batchable or not; the method itself picks the branch.
            SetBatchedMachineData(buildGameObject, simulationFeed, spawnBehaviour);
        }
    }

    private void SetBatchedMachineData(GameObject cubeGameObject, CubeEntity simulationFeed, TargetType spawnBehaviour)
    {
        if (simulationFeed.GetCubeData().isBatchable == true)
            simulationFeed.Color = (Color)colorPaletteInfo[simulationFeed.ColorIndex].diffuse;
        else
            // change the color only if the blocks are player blocks. Workbenches and mirror are not supposed to change
            // color otherwise.
            if (spawnBehaviour == TargetType.Player)
            {
                var machinePartColorUpdater = cubeGameObject.AddComponent<Simulation.MachinePartColorUpdater>();
                machinePartColorUpdater.Initialize(colorPaletteInfo[simulationFeed.ColorIndex]);
            }
    }

    private void InitialiseWeapons(int ownerId, MachineContext context, bool skipConfiguration)
    {
        // Configurator runs over every cube before any weapon is wired, unless the setup message
        // asked to skip it.
        if (!skipConfiguration)
            Configurator.__n67ae3c914475c98d623427e2(context.Cubes, ownerId);

        for (var i = context.Cubes.Count - 1; i >= 0; i--)
        {
            var cube           = context.Cubes[i];
            var weaponCategory = cube.GetCubeData().weaponCategory;

            // None and TeslaRam cubes are passed over, and a cube whose object has no BaseWeapon
            // is skipped without error.
            if (weaponCategory != WeaponCategory.None && weaponCategory != WeaponCategory.TeslaRam)
            {
                var cubeTransform = context.Registry.GetGameObject(cube.GridPosition).transform;
                var baseWeapon    = cubeTransform.GetComponent<BaseWeapon>();

                if (baseWeapon != null)
                    baseWeapon.weapon.gcz(ownerId, context.Weapons);
            }
        }

        // Runs once per setup message, after the per-cube loop, and only when context.kkf is set.
        if (context.kkf != null)
            context.kkf.__n933e27d29dd8bdafc840f0bd(ownerId);
    }

    private CompoundBody CreateMachineBody(MachineContext context, FasterList<Transform> cubesInMachineTransform,
                                           FasterList<CubeEntity> spawnState, Vector3 spawnPosition,
                                           Quaternion spawnRotation, CubeEventBus cubeEvents, bool initialise,
                                           TargetType spawnBehaviour)
    {
        var machineOrigin = context.Info.MachineCenter;

        // Moves the reference point from the model's center down to the bottom of its bounds.
        var centerY = machineOrigin.y - context.Info.MachineSize.y * 0.5f;

        machineOrigin.y = centerY;

        // For example a center of (0,3,0) with size y 4 gives a bottom of (0,1,0); spawning at
        // (10,0,5) then yields an offset of (10,-1,5), which places the machine's base at the
        // spawn height.
        var centeringOffset = spawnPosition - machineOrigin;

        var newMachine = MachineComponentBuilder.CreateMachine(context, cubesInMachineTransform, spawnState,
                                                               centeringOffset, spawnPosition, spawnRotation,
                                                               MonoBehaviourFactory, cubeEvents, spawnBehaviour);

        // The initialise flag comes straight from the caller: true for the player machine, false
        // for every other spawn path.
        TrackInitializer.Attach(newMachine.Root, cubeEvents, initialise);

        return newMachine;
    }

    private void ConfigureMachineRigidbody(Rigidbody rigidbody)
    {
        var trackRemoteManager = new Simulation.TankTrackRemoteManager();
        trackRemoteManager.InitialiseMachineTankTracks(rigidbody, Ticker);

        var skiRemoteManager = new Simulation.SkiRemoteManager();
        skiRemoteManager.InitialiseMachineSkis(rigidbody, Ticker);

        var shieldTracker = new ShieldTracker();
        shieldTracker.Inject(rigidbody, Ticker);

        var groundContactSetup = new GroundContactSetup();
        // Ground height is read once, at spawn, and passed by value to the ground-contact helper.
        groundContactSetup.Inject(rigidbody, GroundHeight.GetGroundHeight(), Ticker);
    }

    private void GetColourPaletteInfo_OnSuccess(ColorPaletteData data)
    {
        // Only the success path assigns the palette; the failure path leaves it null.
        colorPaletteInfo = data;
    }
}

/// <summary>
/// Reports whether a game mode can be entered, based only on the status that the injected
/// RobotStatusProvider builds.
/// </summary>
internal sealed class GameModeAvailabilityChecker
{
    [Inject]
    public RobotStatusProvider PlayerState { private get;  set; }

    public GameModeAvailabilityState GetAvailabilityState()
    {
        // A fresh status is built on every call, so the answer follows the provider's current
        // state.
        var gameModeState = PlayerState.BuildStatus();

        // The hiv flag alone decides the result: true gives MegabotNotAllowed, anything else gives
        // Enabled.
        if(gameModeState.hiv)
            return GameModeAvailabilityState.MegabotNotAllowed;
        
        return GameModeAvailabilityState.Enabled;
    }
}
