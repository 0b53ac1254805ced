/// <summary>
/// Handles a fusion tower change. It stores the new state, starts the damage rebuild, then updates
/// team colour, effects and visibility, and raises an event.
/// </summary>
internal sealed class FusionTowerCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private bnf _towerData;
    private TargetLookupTable _towerIdLookup;
    private ShotResolver _towerPlacer;
    private BeamHitService _towerGridProvider;
    private ArenaLayout _towerViewFactory;
    private GameplayRules _towerStateService;
    private GameEventSource _towerEventDispatcher;
    private bny _towerTeamController;
    private FactoryRegistry _towerDamageStore;
    private os _towerVisibility;

    public FusionTowerCommand()
    {
    }

    [Svelto.IoC.Inject]
    public TargetLookupTable TowerIdLookup
    {
        private get
        {
            return _towerIdLookup;
        }
        set
        {
            _towerIdLookup = value;
        }
    }

    [Svelto.IoC.Inject]
    public ShotResolver TowerPlacer
    {
        private get
        {
            return _towerPlacer;
        }
        set
        {
            _towerPlacer = value;
        }
    }

    [Svelto.IoC.Inject]
    public BeamHitService TowerGridProvider
    {
        private get
        {
            return _towerGridProvider;
        }
        set
        {
            _towerGridProvider = value;
        }
    }

    [Svelto.IoC.Inject]
    public ArenaLayout TowerViewFactory
    {
        private get
        {
            return _towerViewFactory;
        }
        set
        {
            _towerViewFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameplayRules TowerStateService
    {
        private get
        {
            return _towerStateService;
        }
        set
        {
            _towerStateService = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameEventSource TowerEventDispatcher
    {
        private get
        {
            return _towerEventDispatcher;
        }
        set
        {
            _towerEventDispatcher = value;
        }
    }

    [Svelto.IoC.Inject]
    public bny TowerTeamController
    {
        private get
        {
            return _towerTeamController;
        }
        set
        {
            _towerTeamController = value;
        }
    }

    [Svelto.IoC.Inject]
    public FactoryRegistry TowerDamageStore
    {
        private get
        {
            return _towerDamageStore;
        }
        set
        {
            _towerDamageStore = value;
        }
    }

    [Svelto.IoC.Inject]
    public os TowerVisibility
    {
        private get
        {
            return _towerVisibility;
        }
        set
        {
            _towerVisibility = value;
        }
    }

    /// <summary>
    /// Data must be a bnf. Otherwise _towerData is null and Execute throws.
    /// </summary>
    public Svelto.Command.ICommand Inject(object data)
    {
        _towerData = data as bnf;
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log(StringDecoder.GetString(-1602877031) + _towerData.zhl() + StringDecoder.GetString(-1602877006) + _towerData.zhn());
        // The state is stored first because visibility, effects and the event all read it back
        // through IsAlly and scr.
        StoreTowerState();
        // RunFusion waits two frames before doing any work, so its work runs after the rest of
        // Execute.
        TaskRunner.Instance.Run(RunFusion(), true);
        UpdateTowerVisibility();
        UpdateTowerEffects();
        DispatchTowerEvent();
    }

    private void UpdateTowerVisibility()
    {
        bool target;
        // The IsAlly result sets the team, and its negation is passed to hph along with the tower
        // object.
        target = TowerStateService.IsAlly(TargetType.FusionTower, _towerData.zhl());
        UpdateTeam(target);
        int num;
        // The tower id maps to a game-object id, and the view lookup takes that mapped value.
        num = TowerIdLookup.GetValue(TargetType.FusionTower, _towerData.zhl());
        UnityEngine.GameObject gameObject;
        gameObject = TowerViewFactory.GetObject(TargetType.FusionTower, num);
        TowerVisibility.hph(!target, gameObject);
    }

    private void StoreTowerState()
    {
        TowerStateService.SetTeam(TargetType.FusionTower, _towerData.zhl(), _towerData.zhn());
    }

    private void DispatchTowerEvent()
    {
        bool isRandom;
        // scr derives the isRandom flag from the stored value.
        isRandom = TowerStateService.scr(_towerData.zhn());
        rd rd;
        rd = new rd(_towerData.zhl(), _towerData.zhn(), isRandom, TargetType.FusionTower, null, null);
        TowerEventDispatcher.Publish(rd);
    }

    private void UpdateTeam(bool isRed)
    {
        TowerTeamController.zpj(isRed, _towerData.zhl());
    }

    private void UpdateTowerEffects()
    {
        int num;
        num = TowerIdLookup.GetValue(TargetType.FusionTower, _towerData.zhl());
        UnityEngine.GameObject gameObject;
        gameObject = TowerViewFactory.GetObject(TargetType.FusionTower, num);
        FusionTowerEffect fusionTowerEffect;
        fusionTowerEffect = gameObject.GetComponentInChildren<FusionTowerEffect>();
        bool redTower;
        redTower = TowerStateService.IsAlly(TargetType.FusionTower, _towerData.zhl());
        // The completion callback is left empty.
        fusionTowerEffect.ChangeTeam(redTower, delegate { });
        CubeFusionTower componentInChildren;
        componentInChildren = gameObject.GetComponentInChildren<CubeFusionTower>();
        componentInChildren.SwitchColours(redTower);
    }

    private System.Collections.IEnumerator RunFusion()
    {
        int towerId = _towerData.zhl();
        int gameObjectId = TowerIdLookup.GetValue(TargetType.FusionTower, towerId);
        // Two yields delay the work by two frames.
        yield return null;
        yield return null;
        // Hit state is reset before the textures are redrawn.
        TowerPlacer.ResetHitState(TargetType.FusionTower, gameObjectId);
        UpdateDamageTextures(towerId);
        // The loop ends only once ProcessHitSet has emptied this set.
        System.Collections.Generic.HashSet<CubeEntity> pendingDamage = TowerGridProvider.ige(TargetType.FusionTower, gameObjectId);
        while (pendingDamage.Count > 0)
        {
            TowerPlacer.ProcessHitSet(pendingDamage, TargetType.FusionTower, towerId);
        }
        CheckCubeHealth();
    }

    private void UpdateDamageTextures(int towerId)
    {
        int num;
        num = TowerIdLookup.GetValue(TargetType.FusionTower, towerId);
        UnityEngine.GameObject gameObject;
        gameObject = TowerViewFactory.GetObject(TargetType.FusionTower, num);
        ChunkMeshUpdater componentInChildren;
        componentInChildren = gameObject.GetComponentInChildren<ChunkMeshUpdater>();
        if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null)
        {
            CubeEventBus cubeEventBus;
            System.Collections.Generic.HashSet<CubeEntity> hashSet;
            cubeEventBus = TowerDamageStore.Resolve(TargetType.FusionTower, towerId);
            hashSet = cubeEventBus.GetReplacementBlocks();
            // The destroy texture is updated from the set first, then the damage texture from the
            // same set.
            componentInChildren.UpdateDestroyTexture((System.Collections.Generic.IEnumerable<CubeEntity>)null, hashSet);
            componentInChildren.UpdateDamageTexture(hashSet, (System.Collections.Generic.IEnumerable<CubeEntity>)null);
        }
    }

    private void CheckCubeHealth()
    {
        int num;
        num = _towerData.zhl();
        CubeEventBus cubeEventBus;
        cubeEventBus = TowerDamageStore.Resolve(TargetType.FusionTower, num);
        System.Collections.Generic.HashSet<CubeEntity> hashSet;
        hashSet = cubeEventBus.GetReplacementBlocks();
        foreach (CubeEntity cube in hashSet)
        {
            // Each cube whose destroyedStage differs from aazn is logged remotely, with its cell as the context.
            if (cube.destroyedStage != cube.aazn)
            {
                RemoteLogger.LogErrorWithDefaultContext(StringDecoder.GetString(-1602877022), cube.GridPosition.ToString(), null, null);
            }
        }
    }
}
