/*
 * Turns player input, screen openings, cube placement and selection, damage and world switches
 * into hint events for the injected HintManager. Once dependencies arrive, OnDependenciesInjected
 * subscribes one handler per hint type the manager is watching for, and skips any service that is
 * null. Most handlers register their event and then unsubscribe themselves once the manager
 * reports that event complete. The input handlers work differently: they remove the whole
 * component from its entity context once the hint list holds no input-related hint. Weapon shots
 * are tracked only for weapons passed to SubscribeWeapons.
 */
using System.Collections;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class HintTrackerComponent : ICharacterInputHandler, IInjectionListener, IEditingInputHandler, IHandleMouseWheel, IInputComponent, Svelto.ES.Legacy.IComponent
{
    /// <summary>
    /// Subscriptions are made only for types that WatchFor reports, so an unwatched type never gets
    /// a handler and its event is never registered from here; Always is the exception and is
    /// registered at once.
    /// </summary>
    void IInjectionListener.OnDependenciesInjected()
    {
        Hints.RegisterEvent(HintType.Always);
        // Calling EnterSimulationHints here only creates the iterator, whose body does not run
        // until it is enumerated, so the GameFlags.IsSimulation test happens during the world
        // switch, not now.
        if (Hints.WatchFor(HintType.EnterSimulation) && WorldSwitcher != null)
            WorldSwitcher.OnWorldIsSwitching.Add(EnterSimulationHints());
        if (Hints.WatchFor(HintType.ReturnToWorkshop) && WorldSwitcher != null)
            WorldSwitcher.OnWorldIsSwitching.Add(ReturnToWorkshopHints());

        if (Hints.WatchFor(HintType.PlaceAnyCube) && CubePlacer != null)
            CubePlacer.AddCubePlacedListener(OnCubePlaced);
        if (Hints.WatchFor(HintType.DeleteAnyCube) && CubePlacer != null)
            CubePlacer.AddCubeDeletedListener(OnCubeDeleted);
        if (Hints.WatchFor(HintType.OpenCubeSelector) && CubeSelector != null)
            CubeSelector.AddShownListener(OnOpenCubeSelector);
        if (Hints.WatchFor(HintType.OpenDepot) && Depot != null)
            Depot.AddShownListener(OnOpenDepot);
        if (Hints.WatchFor(HintType.OpenTechTree) && TechTree != null)
            TechTree.AddShownListener(OnOpenTechTree);
        if (Hints.WatchFor(HintType.OpenGarage) && Garage != null)
            Garage.AddShownListener(OnOpenGarage);
        if (Hints.WatchFor(HintType.PurchaseCube) && PurchaseService != null)
            PurchaseService.AddPurchaseListener(OnPurchaseCube);
        // These three handlers share the same selection event; each one filters the cube type
        // itself, so one selection can satisfy SelectACube and one of the rotate hints together.
        if (Hints.WatchFor(HintType.SelectRotateableCube) && CubeHolder != null)
            CubeHolder.OnCubeSelectedChanged += OnSelectRotateableCube;
        if (Hints.WatchFor(HintType.SelectNonRotateableCube) && CubeHolder != null)
            CubeHolder.OnCubeSelectedChanged += OnSelectNonRotateableCube;
        if (Hints.WatchFor(HintType.SelectACube) && CubeHolder != null)
            CubeHolder.OnCubeSelectedChanged += OnSelectACube;
        // OnCauseDamage and OnPlayerShot both attach to the same damage event and neither checks
        // the shooter, so any damage report registers both types while both are subscribed.
        if (Hints.WatchFor(HintType.CauseDamage) && DamageEvents != null)
            DamageEvents.AddDamageListener(OnCauseDamage);
        if (Hints.WatchFor(HintType.AttemptPlaceCube_NoneLeft) && PlacementFailures != null)
            PlacementFailures.AddNoneLeftListener(OnNoCubesLeft);
        if (Hints.WatchFor(HintType.AttemptPlaceCube_DuplicateDrivingSeat) && PlacementFailures != null)
            PlacementFailures.AddDuplicateDrivingSeatListener(OnDuplicateDrivingSeat);
        if (Hints.WatchFor(HintType.AttemptPlaceCube_MultipleGunTypes) && PlacementFailures != null)
            PlacementFailures.AddMultipleGunTypesListener(OnMultipleGunTypes);
        if (Hints.WatchFor(HintType.PlayerIsShot) && DamageEvents != null)
            DamageEvents.AddDamageListener(OnPlayerShot);
        if (Hints.WatchFor(HintType.OpenTopBar) && TopBar != null)
            TopBar.AddOpenedListener(OnOpenTopBar);
        if (Hints.WatchFor(HintType.CloseTopBar) && TopBar != null)
            TopBar.AddClosedListener(OnCloseTopBar);
        // Any screen change reaches OnEnterBuildMode, which counts it only when no screen remains
        // open.
        if (Hints.WatchFor(HintType.EnterBuildMode))
            GuiController.AddScreenChangedListener(OnEnterBuildMode);
        if (Hints.WatchFor(HintType.AttemptPlaceCube_IncompatileWithMegaModule) && PlacementFailures != null)
            PlacementFailures.AddIncompatibleMegaModuleListener(OnIncompatibleMegaModule);
        // Every hint type the broadcaster reports goes straight to the manager, with no WatchFor
        // check and no removal.
        if (HintBroadcaster != null)
            HintBroadcaster.AddHintListener(hintType => Hints.RegisterEvent(hintType));
    }

    /// <summary>
    /// Gives the entity context that the input handlers remove this component from once no input
    /// hint is left.
    /// </summary>
    [Inject] public WeakReference<IEntitySystemContext> ContextReference { private get; set; }
    [Inject] public SlotCatalog CubePlacer { private get; set; }
    [Inject] public HintManager Hints { private get; set; }
    [Inject] public IDispatchWorldSwitching WorldSwitcher { private get; set; }
    [Inject] public CubeSelectorController CubeSelector { private get; set; }
    [Inject] public DepotController Depot { private get; set; }
    [Inject] public TechTreeController TechTree { private get; set; }
    [Inject] public GarageController Garage { private get; set; }
    [Inject] public ICubeHolder CubeHolder { private get; set; }
    [Inject] public ICubeCatalog CubeCatalog { private get; set; }
    [Inject] public CubeDestructionService DamageEvents { private get; set; }
    [Inject] public TargetLookupTable WeaponTargeting { private get; set; }
    [Inject] public ArenaLayout TargetLocator { private get; set; }
    [Inject] public GameplayRules TargetResolver { private get; set; }
    [Inject] public SessionController SessionService { private get; set; }
    [Inject] public CubePlacementFailureNotifier PlacementFailures { private get; set; }
    [Inject] public PurchaseController PurchaseService { private get; set; }
    [Inject] public CubeTypeProvider ExtraService { private get; set; }
    [Inject] public TopBarController TopBar { private get; set; }
    [Inject] public IScreenRouter GuiController { private get; set; }
    [Inject] public HintEventDispatcher HintBroadcaster { private get; set; }

    public void HandleCharacterInput(InputCharacterData input)
    {
        // Either movement axis being nonzero registers both move types; for example, horizontal
        // 0.5 with vertical 0 registers CharacterMove and MachineMove.
        if (input[CharacterInputAxis.HORIZONTAL] != 0f || input[CharacterInputAxis.VERTICAL] != 0f)
        {
            Hints.RegisterEvent(HintType.CharacterMove);
            Hints.RegisterEvent(HintType.MachineMove);
        }
        if (input[CharacterInputAxis.JUMP] != 0f)
            Hints.RegisterEvent(HintType.CharacterJump);
        if (input[CharacterInputAxis.CROUCH] != 0f)
            Hints.RegisterEvent(HintType.CharacterCrouch);
        if (input[CharacterInputAxis.MOUSE_X] != 0f || input[CharacterInputAxis.MOUSE_Y] != 0f)
            Hints.RegisterEvent(HintType.MoveMouseToLook);

        // With no hint list there is nothing to scan, so the component stays subscribed to input.
        if (Hints.HintList == null)
            return;

        for (int i = 0; i < Hints.HintList.Count; i++)
        {
            Hint hint = Hints.HintList[i];
            // If any movement, rotation or cursor hint is still listed, input tracking continues.
            // Removal happens only when none remain.
            if (hint.IsOfType(HintType.CharacterMove) || hint.IsOfType(HintType.MachineMove) ||
                hint.IsOfType(HintType.CharacterJump) || hint.IsOfType(HintType.CharacterCrouch) ||
                hint.IsOfType(HintType.MoveMouseToLook) || hint.IsOfType(HintType.RotateCube) ||
                hint.IsOfType(HintType.ShowCursorInBuildMode))
                return;
        }
        // Reached only after the whole list was scanned without a match, including when the list
        // is empty.
        ContextReference.Target.RemoveComponent(this);
    }

    public void HandleEditingInput(InputEditingData input)
    {
        // The same axis both toggles the cursor and acts as a multiplier; any nonzero value counts
        // as showing the cursor.
        if (input[EditingInputAxis.MULTIPLIER_AND_TOGGLE_CURSOR] != 0f)
            Hints.RegisterEvent(HintType.ShowCursorInBuildMode);
        if (input[EditingInputAxis.ROTATE_CUBE] != 0f)
            Hints.RegisterEvent(HintType.RotateCube);

        // As in the character handler, a null list skips the self-removal check.
        if (Hints.HintList == null)
            return;

        for (int i = 0; i < Hints.HintList.Count; i++)
        {
            Hint hint = Hints.HintList[i];
            if (hint.IsOfType(HintType.ShowCursorInBuildMode) || hint.IsOfType(HintType.CharacterMove) ||
                hint.IsOfType(HintType.MachineMove) || hint.IsOfType(HintType.CharacterJump) ||
                hint.IsOfType(HintType.CharacterCrouch) || hint.IsOfType(HintType.MoveMouseToLook) ||
                hint.IsOfType(HintType.RotateCube))
                return;
        }
        // Removal here waits, like the character handler, until no input hint is left.
        ContextReference.Target.RemoveComponent(this);
    }

    /// <summary>
    /// Any nonzero wheel amount, in either direction, counts as rotating a cube; unlike the other
    /// input handlers, this one never checks for self-removal.
    /// </summary>
    public void HandleWheel(float amount)
    {
        if (amount != 0f)
            Hints.RegisterEvent(HintType.RotateCube);
    }

    /// <summary>
    /// Every handler of this shape registers the event first, so the occurrence that completes it
    /// is still counted before the listener is removed.
    /// </summary>
    public void OnNoCubesLeft(CubeTypeID cubeType)
    {
        Hints.RegisterEvent(HintType.AttemptPlaceCube_NoneLeft);
        if (Hints.IsEventComplete(HintType.AttemptPlaceCube_NoneLeft))
            PlacementFailures.RemoveNoneLeftListener(OnNoCubesLeft);
    }

    public void OnDuplicateDrivingSeat()
    {
        Hints.RegisterEvent(HintType.AttemptPlaceCube_DuplicateDrivingSeat);
        if (Hints.IsEventComplete(HintType.AttemptPlaceCube_DuplicateDrivingSeat))
            PlacementFailures.RemoveDuplicateDrivingSeatListener(OnDuplicateDrivingSeat);
    }

    public void OnIncompatibleMegaModule()
    {
        Hints.RegisterEvent(HintType.AttemptPlaceCube_IncompatileWithMegaModule);
        if (Hints.IsEventComplete(HintType.AttemptPlaceCube_IncompatileWithMegaModule))
            PlacementFailures.RemoveIncompatibleMegaModuleListener(OnIncompatibleMegaModule);
    }

    public void OnMultipleGunTypes()
    {
        Hints.RegisterEvent(HintType.AttemptPlaceCube_MultipleGunTypes);
        if (Hints.IsEventComplete(HintType.AttemptPlaceCube_MultipleGunTypes))
            PlacementFailures.RemoveMultipleGunTypesListener(OnMultipleGunTypes);
    }

    public void OnCubeDeleted(CubeEntity cube)
    {
        Hints.RegisterEvent(HintType.DeleteAnyCube);
        if (Hints.IsEventComplete(HintType.DeleteAnyCube))
            CubePlacer.RemoveCubeDeletedListener(OnCubeDeleted);
    }

    public void OnCubePlaced(CubeEntity cube)
    {
        Hints.RegisterEvent(HintType.PlaceAnyCube);
        if (Hints.IsEventComplete(HintType.PlaceAnyCube))
            CubePlacer.RemoveCubePlacedListener(OnCubePlaced);
    }

    public void OnCauseDamage(int shooterId, FasterList<CubeEntity> damagedCubes, bool isDestroyed)
    {
        Hints.RegisterEvent(HintType.CauseDamage);
        if (Hints.IsEventComplete(HintType.CauseDamage))
            DamageEvents.RemoveDamageListener(OnCauseDamage);
    }

    /// <summary>
    /// Shots from players other than the local one are ignored and do not count toward the hint.
    /// </summary>
    public void OnShootWeapon(int playerId)
    {
        if (TargetResolver.IsLocalPlayer(TargetType.Player, playerId))
        {
            Hints.RegisterEvent(HintType.ShootWeapon);
            if (Hints.IsEventComplete(HintType.ShootWeapon))
            {
                // Once the hint completes, the player's target id is looked up and used to locate
                // its GameObject; the listener is then removed from every BaseWeapon on that
                // object and its children.
                int targetId = WeaponTargeting.GetValue(TargetType.Player, playerId);
                GameObject target = TargetLocator.GetObject(TargetType.Player, targetId);
                BaseWeapon[] weapons = target.GetComponentsInChildren<BaseWeapon>();
                foreach (BaseWeapon weapon in weapons)
                    weapon.weapon.RemoveShotListener(OnShootWeapon);
            }
        }
    }

    public void OnCloseTopBar()
    {
        Hints.RegisterEvent(HintType.CloseTopBar);
        if (Hints.IsEventComplete(HintType.CloseTopBar))
            TopBar.RemoveClosedListener(OnCloseTopBar);
    }

    /// <summary>
    /// Does nothing unless ShootWeapon is being watched; it is the only place in this component
    /// where shot listeners are added.
    /// </summary>
    public void SubscribeWeapons(BaseWeapon[] weapons)
    {
        if (Hints.WatchFor(HintType.ShootWeapon))
        {
            for (int i = 0; i < weapons.Length; i++)
                weapons[i].weapon.AddShotListener(OnShootWeapon);
        }
    }

    public void OnEnterBuildMode()
    {
        // Only a change that leaves no screen open counts; for example, switching from one menu
        // screen to another does not register EnterBuildMode.
        if (GuiController.GetCurrentScreen() == GuiScreens.None)
        {
            Hints.RegisterEvent(HintType.EnterBuildMode);
            if (Hints.IsEventComplete(HintType.EnterBuildMode))
                GuiController.RemoveScreenChangedListener(OnEnterBuildMode);
        }
    }

    public void OnPlayerShot(int shooterId, FasterList<CubeEntity> damagedCubes, bool isDestroyed)
    {
        Hints.RegisterEvent(HintType.PlayerIsShot);
        if (Hints.IsEventComplete(HintType.PlayerIsShot))
            DamageEvents.RemoveDamageListener(OnPlayerShot);
    }

    public void OnPurchaseCube()
    {
        Hints.RegisterEvent(HintType.PurchaseCube);
        if (Hints.IsEventComplete(HintType.PurchaseCube))
            PurchaseService.RemovePurchaseListener(OnPurchaseCube);
    }

    public void OnSelectACube(CubeTypeID cubeType)
    {
        Hints.RegisterEvent(HintType.SelectACube);
        if (Hints.IsEventComplete(HintType.SelectACube))
            CubeHolder.OnCubeSelectedChanged -= OnSelectACube;
    }

    public void OnSelectNonRotateableCube(CubeTypeID cubeType)
    {
        // Looks up the cube's persistent data so that only cubes that cannot rotate count toward
        // this hint.
        PersistentCubeData cubeData = CubeCatalog.CubeTypeDataOf(cubeType).cubeData;
        if (!cubeData.canRotate)
        {
            Hints.RegisterEvent(HintType.SelectNonRotateableCube);
            if (Hints.IsEventComplete(HintType.SelectNonRotateableCube))
                CubeHolder.OnCubeSelectedChanged -= OnSelectNonRotateableCube;
        }
    }

    public void OnSelectRotateableCube(CubeTypeID cubeType)
    {
        PersistentCubeData cubeData = CubeCatalog.CubeTypeDataOf(cubeType).cubeData;
        // The mirror of the non-rotatable check: only a cube with canRotate set registers this
        // hint.
        if (cubeData.canRotate)
        {
            Hints.RegisterEvent(HintType.SelectRotateableCube);
            if (Hints.IsEventComplete(HintType.SelectRotateableCube))
                CubeHolder.OnCubeSelectedChanged -= OnSelectRotateableCube;
        }
    }

    public void OnOpenDepot()
    {
        Hints.RegisterEvent(HintType.OpenDepot);
        if (Hints.IsEventComplete(HintType.OpenDepot))
            Depot.RemoveShownListener(OnOpenDepot);
    }

    public void OnOpenCubeSelector()
    {
        Hints.RegisterEvent(HintType.OpenCubeSelector);
        if (Hints.IsEventComplete(HintType.OpenCubeSelector))
            CubeSelector.RemoveShownListener(OnOpenCubeSelector);
    }

    public void OnOpenGarage()
    {
        Hints.RegisterEvent(HintType.OpenGarage);
        if (Hints.IsEventComplete(HintType.OpenGarage))
            Garage.RemoveShownListener(OnOpenGarage);
    }

    public void OnSelfShown(int hintId)
    {
        // A hint that is shown completes when any active hint waits or pauses on SelfShown. The
        // event may be registered once for each such hint. A null list has no hint to wait.
        if (Hints.HintList == null)
            return;
        // The hintId passed in is forwarded with the event, not matched against each listed hint.
        foreach (Hint hint in Hints.HintList)
        {
            if (hint.IsActive)
            {
                if (hint.DisplayUntilEvent == HintType.SelfShown || hint.PauseAfterEvent == HintType.SelfShown)
                    Hints.RegisterEvent(HintType.SelfShown, hintId);
            }
        }
    }

    public void OnOpenTechTree()
    {
        Hints.RegisterEvent(HintType.OpenTechTree);
        if (Hints.IsEventComplete(HintType.OpenTechTree))
            TechTree.RemoveShownListener(OnOpenTechTree);
    }

    public void OnOpenTopBar()
    {
        Hints.RegisterEvent(HintType.OpenTopBar);
        if (Hints.IsEventComplete(HintType.OpenTopBar))
            TopBar.RemoveOpenedListener(OnOpenTopBar);
    }

    public IEnumerator EnterSimulationHints()
    {
        // Runs when the world switch enumerates it, and registers only if the new world is the
        // simulation; it yields once and ends.
        if (GameFlags.IsSimulation)
            Hints.RegisterEvent(HintType.EnterSimulation);
        yield return null;
    }

    public IEnumerator ReturnToWorkshopHints()
    {
        // Registers only when the switch lands outside the simulation, which is the reverse of the
        // test in EnterSimulationHints.
        if (!GameFlags.IsSimulation)
            Hints.RegisterEvent(HintType.ReturnToWorkshop);
        yield return null;
    }
}
