using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// The composition root, on the scene object that Unity starts: it builds the container, binds the
/// game's services, controllers and engines, adds the tickables to the ticker and sends the
/// framework initialized and destroyed notices.
/// </summary>
internal sealed class Main : MonoBehaviour, IEntitySystemContext
{
    private readonly ContextNotifier _notifier = new ContextNotifier();
    private IContainer _container;
    private TickerService _ticker;
    private EnginesRoot _enginesRoot;

    internal IContainer container
    {
        get { return _container; }
    }

    void Awake()
    {
        _container = new Container(_notifier);
        _ticker = new TickerService();
        _container.Bind<ITicker>().AsInstance(_ticker);
        CoroutineRunner runner = new CoroutineRunner();
        _container.Bind<IRunner>().AsInstance(runner);
        TaskRunner.Instance.Runner = runner;
        _enginesRoot = new EnginesRoot();

        BindFoundation();
        BindBuilding();
        BindUtilities();
        BindNetwork();
        BindSocial();
        BindScreens();
        BindChat();
        BindRequests();
        BindMachines();
        BindGarage();
        BindDialogs();
        BindBattleNetwork();
        BindBattlePause();
        BindSpawning();
        BindDamage();
        BindNanoBeam();
        BindWeapons();
        BindHints();
        BindRockets();
        BindTeamBases();
    }

    void Start()
    {
        _notifier.NotifyFrameworkInitialized();
        Utility.Console.Log("Framework initialized");
    }

    void OnDestroy()
    {
        _notifier.NotifyFrameworkDeinitialized();
        Utility.Console.Log("Framework destroyed");
    }

    private void BindFoundation()
    {
        _container.Bind<IStateService>().AsSingle<GameStateService>();
        _container.Bind<CleanupService>().AsSingle<CleanupService>();
        _container.Bind<CountdownTimer>().AsSingle<CountdownTimer>();
        _container.Bind<TimerActivator>().AsSingle<TimerActivator>();
        _container.Bind<ClockEngine>().AsSingle<ClockEngine>();

        _ticker.Add(_container.Build<CountdownTimer>());
        // The HUD clock stays hidden until the game starts.
        GameObject timerObject = new GameObject("GameTimer");
        timerObject.SetActive(false);
        _container.Build<TimerActivator>().SetGameTimer(timerObject.AddComponent<GameTimer>());
        _container.Build<ClockEngine>();
    }

    private void BindBuilding()
    {
        _container.Bind<CubeTypeProvider>().AsSingle<CubeTypeProvider>();
        _container.Bind<ICubeCatalog>().AsSingle<CubeTypeProvider>();
        // The machine being built in the garage.
        _container.Bind<CubeEventBus>().AsSingle<CubeEventBus>();
        _container.Bind<SlotCatalog>().AsSingle<SlotCatalog>();
        _container.Bind<aev>().AsSingle<aev>();
        _container.Bind<GarageModel>().AsSingle<GarageModel>();
        _container.Bind<ProgressTracker>().AsSingle<ProgressTracker>();
        _container.Bind<rp>().AsSingle<ProgressTracker>();
        _container.Bind<WeaponCategoryTracker>().AsSingle<WeaponCategoryTracker>();
        _container.Bind<CubeBoundsCache>().AsSingle<CubeBoundsCache>();
        _container.Bind<MothershipPropController>().AsSingle<MothershipPropController>();

        // The meters follow the cubes from the start.
        _container.Build<ProgressTracker>();
        _container.Build<WeaponCategoryTracker>();
    }

    private void BindUtilities()
    {
        _container.Bind<GameObjectNotifier>().AsSingle<GameObjectNotifier>();
        _container.Bind<GameObjectPool>().AsSingle<GameObjectPool>();
        _container.Bind<TimeSource>().AsSingle<TimeSource>();
        _container.Bind<ExpiringObjectEngine>().AsSingle<ExpiringObjectEngine>();
        _container.Bind<ServiceContainer>().AsSingle<ServiceContainer>();
        _container.Bind<IContextProvider>().AsSingle<ServiceFactory>();
        _container.Bind<gk>().AsSingle<gk>();
        _container.Bind<bfn>().AsSingle<ControllerFactory>();
        _container.Bind<ServiceBinding>().AsSingle<ServiceBinding>();
        _container.Bind<IBezProvider>().AsSingle<BezFactoryAdapter>();

        // Objects announced through the GameObjectNotifier are destroyed once they are this old.
        const float expiringObjectLifetime = 5f;
        ExpiringObjectEngine expiringObjects = _container.Build<ExpiringObjectEngine>();
        _enginesRoot.AddEngine(expiringObjects);
        _enginesRoot.AddComponent(new ExpiryComponent(expiringObjectLifetime));
        _ticker.Add(expiringObjects);
    }

    private void BindNetwork()
    {
        ServiceRelationRegistry requestFactory = new ServiceRelationRegistry();
        requestFactory.AddRelation<fk, BareOperationRequest>();
        _container.Bind<IServiceRequestFactory>().AsInstance(requestFactory);

        _container.Bind<IListenerFactory>().AsSingle<ListenerFactory>();
        // The lobby peer's events reach the listeners added here; the dispatcher lets go of the
        // peer when the context is destroyed.
        LobbyEventDispatcher lobbyEvents = new LobbyEventDispatcher(_container.Build<IListenerFactory>(), NetworkConnector.GetInstance().GetConnection());
        _container.Inject(lobbyEvents);
        _container.Bind<IEventSubscriber>().AsInstance(lobbyEvents);
    }

    private void BindSocial()
    {
        ServiceRequestFactory requests = (ServiceRequestFactory)_container.Build<IServiceRequestFactory>();
        requests.AddRelation<fi, RemoveFriendRequest, string>();
        requests.AddRelation<IChannelListRequest, ChannelListRequest, string>();
        requests.AddRelation<IRequestMarker, RemoveItemRequest, string>();
        requests.AddRelation<azq, PlatoonLoadRequest, string>();
        requests.AddRelation<bbh, CurrentPlayerRequest>();
        requests.AddRelation<IItemKeyRequest, ItemKeyRequest, string>();

        _container.Bind<AppEventHub>().AsSingle<AppEventHub>();
        _container.Bind<BuildQueueMonitor>().AsSingle<BuildQueueMonitor>();
        _container.Bind<GameService>().AsSingle<GameService>();
        _container.Bind<PlatoonInviteController>().AsSingle<PlatoonInviteController>();
        _ticker.Add(_container.Build<PlatoonInviteController>());

        // The social requests go through the lobby peer, and so do the social events. A platoon
        // change reaches the queue monitor; the friend list has no view in this part, so its
        // listeners call nothing until a view hands them its callback.
        IEventSubscriber socialEvents = _container.Build<IEventSubscriber>();
        BuildQueueMonitor queueMonitor = _container.Build<BuildQueueMonitor>();
        System.Action<NamedItemList> noView = delegate { };
        _container.Bind<FriendInviteEventHandler>().AsInstance(socialEvents.AddListener<FriendInviteEventHandler, NamedItemList>(noView));
        _container.Bind<FriendInviteCancelledHandler>().AsInstance(socialEvents.AddListener<FriendInviteCancelledHandler, NamedItemList>(noView));
        _container.Bind<FriendInviteDeclinedListener>().AsInstance(socialEvents.AddListener<FriendInviteDeclinedListener, NamedItemList>(noView));
        _container.Bind<PlatoonKickedEventListener>().AsInstance(socialEvents.AddListener<PlatoonKickedEventListener, PlatoonState>(queueMonitor.RefreshFromQueue));
        _container.Bind<PlatoonMemberStatusEventHandler>().AsInstance(socialEvents.AddListener<PlatoonMemberStatusEventHandler, PlatoonState>(queueMonitor.RefreshFromQueue));
        _container.Bind<SocialEventHandler>().AsInstance(socialEvents.AddListener<SocialEventHandler, PlatoonState>(queueMonitor.RefreshFromQueue));
    }

    private void BindScreens()
    {
        _container.Bind<CommandBuilder>().AsSingle<CommandBuilder>();
        _container.Bind<ScreenRouter>().AsSingle<ScreenRouter>();
        _container.Bind<IScreenRouter>().AsSingle<ScreenRouter>();
        _container.Bind<FactoryRegistry>().AsSingle<FactoryRegistry>();
        _container.Bind<GameRules>().AsSingle<GameRules>();
        _container.Bind<GameplayRules>().AsSingle<GameplayRules>();
        _container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
        _container.Bind<WorldSwitcher>().AsSingle<WorldSwitcher>();
        _container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
        // The test-mode pause menu: abort goes back to the workshop, teleport restarts the run.
        _container.Bind<IAbortMissionActionRequest>().AsSingle<ReturnToWorkshopCommand>();
        _container.Bind<ITeleportRequest>().AsSingle<RestartSimulationCommand>();
        _container.Bind<PauseMenuController2>().AsSingle<PauseMenuController2>();
        _container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>();
        _container.Bind<PremiumScreenComponent>().AsSingle<PremiumScreenComponent>();
        _container.Bind<Preferences>().AsSingle<Preferences>();
        _container.Bind<SessionStore>().AsSingle<SessionStore>();
        _container.Bind<Mothership.RoboData>().AsSingle<Mothership.RoboData>();
        _container.Bind<RobotStatusProvider>().AsSingle<RobotStatusProvider>();
        _container.Bind<AudioSettings>().AsSingle<AudioSettings>();
        _container.Bind<LanguageSync>().AsSingle<LanguageSync>();

        // The panels start hidden; the router opens them through their screens.
        GameObject lobbyButton = new GameObject("ReturnToLobbyButton");
        lobbyButton.SetActive(false);
        _container.Bind<ReturnToLobbyButtonController>().AsInstance(lobbyButton.AddComponent<ReturnToLobbyButtonController>());
        GameObject pauseMenu = new GameObject("PauseMenu");
        pauseMenu.SetActive(false);
        GameObject buyPremium = new GameObject("BuyPremium");
        buyPremium.SetActive(false);

        ScreenRouter router = _container.Build<ScreenRouter>();
        _enginesRoot.AddEngine(router);
        PauseMenuController2 pauseMenuController = _container.Build<PauseMenuController2>();
        pauseMenuController.SetWidget(pauseMenu.AddComponent<PauseMenuWidgetSimulation>());
        _enginesRoot.AddComponent(pauseMenuController);
        PremiumScreenComponent premiumScreen = _container.Build<PremiumScreenComponent>();
        premiumScreen.view = buyPremium.AddComponent<BuyPremiumView>();
        _enginesRoot.AddComponent(premiumScreen);

        // The audio language follows the UI language from the start.
        _container.Build<LanguageSync>();
    }

    private void BindChat()
    {
        // The request factory is also the service context the chat's users see.
        _container.Bind<ServiceHub>().AsInstance((ServiceHub)_container.Build<IServiceRequestFactory>());
        _container.Bind<ChatChannel>().AsSingle<ChatChannel>();
        _container.Bind<CommandBinder>().AsSingle<CommandBinder>();
        _container.Bind<PlayerProfileLocator>().AsSingle<PlayerProfileLocator>();
        _container.Bind<ChatNameValidator>().AsSingle<ChatNameValidator>();
        _container.Build<ChatNameValidator>();
    }

    private void BindRequests()
    {
        ServiceRelationRegistry requests = (ServiceRelationRegistry)_container.Build<IServiceRequestFactory>();
        // PlayerIO requests.
        requests.AddRelation<IAccountInfoRequest, AccountInfoRequest>();
        requests.AddRelation<IServiceRequestMarker, FetchBalanceRequest, Dictionary<uint, uint>>();
        requests.AddRelation<IRequestFlag, GetCachedStatsRequest>();
        requests.AddRelation<IServiceRequestHandle, CodeStringRequest>();
        requests.AddRelation<IProgressTask, CubeTypeCatalogRequest>();
        requests.AddRelation<IFusionTowersRequest, FusionTowersTask>();
        requests.AddRelation<IRoomInfoRequest, RoomInfoRequest>();
        requests.AddRelation<IMessageRequest, RetrieveStatusRequest>();
        requests.AddRelation<IQualityLevelsRequest, QualityLevelsRequest>();
        requests.AddRelation<bmm, PlayerCountRequest>();
        requests.AddRelation<TotalRpRequest, PlayerIdRequest>();
        requests.AddRelation<PlayerIoServiceRequest, PlayerIoServiceRequest>();
        requests.AddRelation<IRequestOptions, ValidateSessionRequest, SessionCredentials>();
        requests.AddRelation<IRequestHandler, ValueSubmitRequest, float>();
        requests.AddRelation<IRequestAnswer, LeagueStatusRequest, uint>();
        requests.AddRelation<IAnswerProvider, StatusQueryRequest, uint>();
        requests.AddRelation<CreateMatchRequest, CreateMatchRequest, CreateMatchParameters>();
        requests.AddRelation<ProfileRequest, ProfileRequest>();
        // Photon requests.
        requests.AddRelation<IAutoRegenHealthRequest, AutoRegenHealthSettingsRequest>();
        requests.AddRelation<IPlayerIdRequest, FetchPlayerIdRequest, PlayerIdData>();
        requests.AddRelation<bjt, RatingRequest>();
        requests.AddRelation<IIdInjectable, UIntServiceRequest, uint>();
        requests.AddRelation<IRequestInjectable, PlayerDataRequest, Dictionary<string, object>>();
        // Requests answered on this machine.
        requests.AddRelation<IFetchRequest, DictionaryFetchTask>();
        requests.AddRelation<ServiceTaskBase, ConstantStringRequest>();
        requests.AddRelation<LoadTextureRequest, LoadTextureRequest, TextureRequest>();

        _container.Bind<bho>().AsSingle<bho>();
        _container.Bind<buz>().AsSingle<ValueStatusNotifier>();
        _container.Bind<ITotalRPEarned>().AsSingle<TotalRpEarnedService>();
        _container.Bind<ProfileLoader>().AsSingle<ProfileLoader>();
        _container.Bind<RequestSender>().AsSingle<RequestSender>();
        _container.Bind<CreateMatchRequester>().AsSingle<CreateMatchRequester>();
        _container.Bind<ElapsedTimer>().AsSingle<ElapsedTimer>();

        // These load their values from the server as soon as they are built.
        _container.Build<buz>();
        _container.Build<ITotalRPEarned>();
        _container.Build<ProfileLoader>();
    }

    private void BindMachines()
    {
        // The objects the machine parts build by prefab name; the altimeter's HUD is one of them.
        Svelto.Factories.GameObjectFactory prefabs = new Svelto.Factories.GameObjectFactory();
        GameObject altimeterHud = new GameObject(StringDecoder.GetString(-1602811750));
        altimeterHud.SetActive(false);
        altimeterHud.AddComponent<UILabel>();
        altimeterHud.AddComponent<AltimeterHud>();
        prefabs.RegisterPrefab(altimeterHud);
        _container.Bind<Svelto.Factories.IGameObjectFactory>().AsInstance(prefabs);

        // The local machine's action gate: the alignment rectifier tells it when it runs, and the
        // engines that start actions get it as a component.
        _container.Bind<AlignmentRectifierComponent>().AsSingle<AlignmentRectifierComponent>();
        _container.Bind<IAlignmentListener>().AsSingle<AlignmentRectifierComponent>();
        _container.Bind<IAlignmentState>().AsSingle<AlignmentRectifierComponent>();
        _enginesRoot.AddComponent(_container.Build<AlignmentRectifierComponent>());

        // Checks every tick that the bodies handed to it keep their centre of mass.
        _container.Bind<Simulation.RigidbodyCOMTracker>().AsSingle<Simulation.RigidbodyCOMTracker>();
        _ticker.Add(_container.Build<Simulation.RigidbodyCOMTracker>());
    }

    private void BindGarage()
    {
        ServiceRelationRegistry requests = (ServiceRelationRegistry)_container.Build<IServiceRequestFactory>();
        requests.AddRelation<ayq, GarageSlotsRequest>();
        requests.AddRelation<RenameSlotRequest, SetPlayerNameRequest, PlayerNameData>();
        requests.AddRelation<RemoveSlotRequest, RemoveGarageSlotRequest, uint>();

        // Chairs and the cube launcher join the engines root as the mothership puts them in place.
        _container.Bind<EnginesRoot>().AsInstance(_enginesRoot);

        // The garage screen with its new-slot button, as the scene holds them; it starts hidden.
        const uint newGarageSlotPrice = 1500;
        GameObject garage = new GameObject("GarageView");
        garage.SetActive(false);
        Mothership.GarageView garageView = garage.AddComponent<Mothership.GarageView>();
        _container.Inject(garageView);
        garageView.newGaragePrice = newGarageSlotPrice;
        garageView.newGarageButton = new GameObject("NewGarageButton").AddComponent<NewGarageButton>();
        garageView.newGarageButton.transform.parent = garage.transform;
        garageView.newGarageButton.newGaragePriceLabel = new[] { garageView.newGarageButton.gameObject.AddComponent<UILabel>() };
        _container.Bind<Mothership.GarageView>().AsInstance(garageView);
        _container.Bind<GarageSlotController>().AsInstance(new GarageSlotController(garageView, _container));

        ChairProximityEngine chairProximity = new ChairProximityEngine(_container.Build<IGameObjectFactory>());
        _container.Inject(chairProximity);
        _enginesRoot.AddEngine(chairProximity);
        _ticker.Add(chairProximity);
    }

    private void BindDialogs()
    {
        ServiceRelationRegistry requests = (ServiceRelationRegistry)_container.Build<IServiceRequestFactory>();
        requests.AddRelation<IStartupMessageRequest, StartupMessageRequest>();
        requests.AddRelation<LeagueDataRequest, LeagueDataRequest>();
        _container.Bind<ServiceRequestFactory>().AsInstance(requests);

        // Dialogues are built from their prefabs: the error dialogue shows its header, body and
        // OK-button labels.
        GameObject errorDialogue = Panel("GenericErrorDialogue", "Header", "Body", "OkButton");
        errorDialogue.AddComponent<GenericErrorDialogue>();
        errorDialogue.name = StringDecoder.GetString(-1602796963);
        ((GameObjectFactory)_container.Build<IGameObjectFactory>()).RegisterPrefab(errorDialogue);

        _container.Bind<CubeCounter>().AsSingle<CubeCounter>();
        _container.Bind<ISessionFactory>().AsSingle<SessionFactory>();
        _container.Bind<StartupErrorHandler>().AsSingle<StartupErrorHandler>();
        _container.Bind<LeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        _container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        _container.Bind<LeagueScreenController>().AsSingle<LeagueScreenController>();
        _container.Bind<GameModeAvailabilityChecker2>().AsSingle<GameModeAvailabilityChecker2>();

        // The loading screen is off once the game has loaded; a startup error turns it back on.
        _container.Build<ScreenRouter>().loadingScreen = Panel("LoadingScreen");
        LeagueScreenController leagueScreen = _container.Build<LeagueScreenController>();
        leagueScreen.SetScreen(Panel("LeagueScreen", "League", "Stars", "NotPlayedYet").AddComponent<LeagueScreen>());
        _enginesRoot.AddComponent(leagueScreen);
        // Startup errors are heard from the start.
        _container.Build<StartupErrorHandler>();
    }

    /// <summary>
    /// A hidden panel with a label for each part named.
    /// </summary>
    private static GameObject Panel(string name, params string[] labels)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        foreach (string label in labels)
            new GameObject(label).AddComponent<UILabel>().transform.SetParent(panel.transform, false);
        return panel;
    }

    private void BindBattleNetwork()
    {
        _container.Bind<NetworkEventDispatcher2>().AsSingle<NetworkEventDispatcher2>();
        _container.Bind<NetworkEventBinder>().AsSingle<NetworkEventBinder>();
        _container.Bind<NetworkEventDispatcher>().AsSingle<NetworkEventBinder>();
        _container.Bind<MachineSyncReceiver>().AsSingle<MachineSyncReceiver>();
        _container.Bind<TargetLookupTable>().AsSingle<TargetLookupTable>();
        _container.Bind<RigidbodyRegistry>().AsSingle<RigidbodyRegistry>();
        _container.Bind<IRigidbodyProvider>().AsSingle<RigidbodyRegistry>();
        _container.Bind<GameEventSource>().AsSingle<GameEventSource>();
        _container.Bind<CubeDestructionService>().AsSingle<CubeDestructionService>();
        _container.Bind<BroadcastHub>().AsSingle<BroadcastHub>();
        _container.Bind<PlayerEventSink>().AsSingle<PlayerEventSink>();
        _container.Bind<WeaponEventHub>().AsSingle<WeaponEventHub>();
        _container.Bind<GameResultState>().AsSingle<GameResultState>();
        _container.Bind<CubeCounter>().AsSingle<CubeCounter>();
        _container.Bind<CubeService>().AsSingle<CubeService>();
        _container.Bind<CommandDispatcher2>().AsSingle<CommandDispatcher2>();
        _container.Bind<ICubeCommandHandler>().AsSingle<CommandDispatcher2>();
        _container.Bind<ActionPresenter>().AsSingle<ActionPresenter>();
        _container.Bind<TransferService>().AsSingle<TransferService>();
        _container.Bind<EffectsDispatcher>().AsSingle<EffectsDispatcher>();
        _container.Bind<awz>().AsSingle<awz>();
        _container.Bind<atr>().AsSingle<atr>();
        _container.Bind<PlayerLevelAdvancementController>().AsSingle<PlayerLevelAdvancementController>();
        _container.Bind<IPlayerLevelAdvancementController>().AsSingle<PlayerLevelAdvancementController>();
        _container.Bind<SpawnPointDirectory>().AsSingle<SpawnPointDirectory>();
        _container.Bind<SpawnPointStore>().AsSingle<SpawnPointStore>();
        _container.Bind<EntryRegistry>().AsSingle<EntryRegistry>();
        _container.Bind<PlayerNameRegistry>().AsSingle<PlayerNameRegistry>();
        _container.Bind<GhostCubeEvents>().AsSingle<GhostCubeEvents>();
        _container.Bind<LeagueBadgeTracker>().AsSingle<LeagueBadgeTracker>();
        _container.Bind<AvatarVisibilityController>().AsSingle<AvatarVisibilityController>();
        _container.Bind<HUDWaitTimeController>().AsSingle<HUDWaitTimeController>();
        _container.Bind<PlayerStatusController>().AsSingle<PlayerStatusController>();
        _container.Bind<KillBonusListener>().AsSingle<KillBonusListener>();
        _container.Bind<CubeBonusDispatcher>().AsSingle<CubeBonusDispatcher>();
        // The round tracker asks the lobby server for the round info when its context starts.
        _container.Bind<RoundStateTracker>().AsSingle<RoundStateTracker>();
        ((ServiceRequestFactory)_container.Build<IServiceRequestFactory>()).AddRelation<RoundRequest, RoundRequest>();

        // Prefabs the battle builds by name: the defeat banner plays its animation before the
        // stats screen opens.
        GameObject defeat = new GameObject(StringDecoder.GetString(-1602876221));
        defeat.AddComponent<Animation>().clipLength = 2f;
        ((GameObjectFactory)_container.Build<IGameObjectFactory>()).RegisterPrefab(defeat);

        // The connection to the game server: the client sends and receives through the
        // NetworkView of one scene object; the transport's connection news reach the connection
        // event bus through the status handler.
        GameObject network = new GameObject("BattleNetwork");
        network.AddComponent<NetworkView>();
        _container.Bind<NetworkEventSender>().AsInstance(network.AddComponent<NetworkEventSender>());
        NetworkEventDispatcher2 connectionEvents = _container.Build<NetworkEventDispatcher2>();
        _container.Bind<IConnectionStatusHandlerClient>().AsInstance(new ConnectionStatusHandler(connectionEvents));
        NetworkConnectionClient connection = new NetworkConnectionClient();
        connection.SetEventBus(connectionEvents);
        _container.Bind<INetworkConnectionClient>().AsInstance(connection);
        _container.Inject(network.AddComponent<NetworkEventReceiver>());
        _container.Inject(network.AddComponent<NetworkMachineSyncUnityClient>());

        // Every event the server starts runs its command with the payload rebuilt from its bytes.
        CommandBuilder commands = _container.Build<CommandBuilder>();
        NetworkEventBinder binder = _container.Build<NetworkEventBinder>();
        binder.BindCommand<SpawnPointRequestData>(NetworkEvents.NetworkEvent.RequestSpawnPoint, commands.Build<FreeSpawnPointCommand>());
        binder.BindCommand<SpawnPointRequestData>(NetworkEvents.NetworkEvent.RequestPitSpawnPoint, commands.Build<FreeSpawnPointCommand>());
        binder.BindCommand<PlayerDeathEvent>(NetworkEvents.NetworkEvent.FreeSpawnPoint, commands.Build<PlayerTargetCommand>());
        binder.BindCommand<PlayerDeathPayload>(NetworkEvents.NetworkEvent.PlayerDied, commands.Build<PlayerDeathCommand>());
        binder.BindCommand<bgl>(NetworkEvents.NetworkEvent.PlayerXpGranted, commands.Build<PlayerXpGrantCommand>());
        binder.BindCommand<ElementMessage>(NetworkEvents.NetworkEvent.RoundStart, commands.Build<InitializeSceneCommand>());
        binder.BindCommand<ElementMessage>(NetworkEvents.NetworkEvent.ProcessMessage, commands.Build<ProcessMessageCommand>());
        binder.BindCommand<ElementMessage>(NetworkEvents.NetworkEvent.GameOver, commands.Build<GameOverCommand>());
        binder.BindCommand<CubeCommandData>(NetworkEvents.NetworkEvent.GameWon, commands.Build<GameWonCommand>());
        binder.BindCommand<SerializablePayload>(NetworkEvents.NetworkEvent.GameLost, commands.Build<BattleEndCommand>());
        binder.BindCommand<ByteValueData>(NetworkEvents.NetworkEvent.BuildMatch, commands.Build<BuildMatchCommand>());
        binder.BindCommand<SpawnRequest>(NetworkEvents.NetworkEvent.InGameStats, commands.Build<ApplyEffectsCommand>());
        binder.BindCommand<RotationPacket>(NetworkEvents.NetworkEvent.PlayerRotation, commands.Build<TransferCommand>());
        binder.BindCommand<ConditionState>(NetworkEvents.NetworkEvent.CubeAction, commands.Build<CubeActionCommand>());
        binder.BindCommand<CubeCommandData>(NetworkEvents.NetworkEvent.DispatchCube, commands.Build<DispatchCubeCommand>());
        binder.BindCommand<CubeCommandData>(NetworkEvents.NetworkEvent.ServiceDispatch, commands.Build<ServiceDispatchCommand>());
        binder.BindCommand<CommandPayload>(NetworkEvents.NetworkEvent.BuildRequest, commands.Build<BuildRequestCommand>());
        binder.BindCommand<CommandPayload>(NetworkEvents.NetworkEvent.BuildAndExecute, commands.Build<BuildAndExecuteCommand>());

        // The HUD's respawn wait and the end screen start hidden.
        GameObject waitTime = new GameObject("HUDWaitTime");
        waitTime.SetActive(false);
        Simulation.HUDWaitTimeView waitTimeView = waitTime.AddComponent<Simulation.HUDWaitTimeView>();
        waitTimeView.label = waitTime.AddComponent<UILabel>();
        _container.Build<HUDWaitTimeController>().SetHudView(waitTimeView);
        GameObject battleStats = new GameObject("BattleStats");
        battleStats.SetActive(false);
        _enginesRoot.AddComponent(new BattleStatsScreen(battleStats));
        GameObject playerList = new GameObject("PitPlayerList");
        playerList.SetActive(false);
        Simulation.LobbyPlayerListViewSimulationPit playerListView = playerList.AddComponent<Simulation.LobbyPlayerListViewSimulationPit>();
        _container.Inject(playerListView);
        _container.Bind<Simulation.LobbyPlayerListViewSimulationPit>().AsInstance(playerListView);

        // The listeners follow their events from the start.
        _container.Build<PlayerStatusController>();
        _container.Build<KillBonusListener>();
        _container.Build<RoundStateTracker>();
        _ticker.Add(_container.Build<CubeBonusDispatcher>());
        _container.Build<LeagueBadgeTracker>();
        _container.Build<AvatarVisibilityController>();
    }

    private void BindBattlePause()
    {
        _container.Bind<PitModeManager>().AsSingle<PitModeManager>();
        // The battle's pause menu tells the quit signal's observers when the player leaves.
        GameObservable quitSignal = new GameObservable();
        _container.Bind<GameObservable>().AsInstance(quitSignal);
        PauseMenuController battlePause = new PauseMenuController(quitSignal);
        _container.Inject(battlePause);
        _container.Bind<PauseMenuController>().AsInstance(battlePause);
        GameObject pauseMenu = new GameObject("BattlePauseMenu");
        pauseMenu.SetActive(false);
        battlePause.SetWidget(pauseMenu.AddComponent<PauseMenuWidgetSimulation>());

        // The battle's pause menu is the router's while the client is on a game server; the
        // test-mode pause menu is the router's otherwise.
        PauseMenuController2 testPause = _container.Build<PauseMenuController2>();
        NetworkEventDispatcher2 connectionEvents = _container.Build<NetworkEventDispatcher2>();
        connectionEvents.AddListener(NetworkEvents.NetworkEvent.OnConnectingToServer, delegate
        {
            _enginesRoot.RemoveComponent(testPause);
            _enginesRoot.AddComponent(battlePause);
        });
        System.Action<object> leave = delegate
        {
            _enginesRoot.RemoveComponent(battlePause);
            _enginesRoot.AddComponent(testPause);
        };
        connectionEvents.AddListener(NetworkEvents.NetworkEvent.OnFailedToConnectToServer, leave);
        connectionEvents.AddListener(NetworkEvents.NetworkEvent.OnConnectionLost, leave);
        connectionEvents.AddListener(NetworkEvents.NetworkEvent.OnDisconnectedFromServer, leave);
    }

    private void BindSpawning()
    {
        ((ServiceRequestFactory)_container.Build<IServiceRequestFactory>()).AddRelation<ColorLoadRequest, ColorLoadRequest>();

        _container.Bind<ICubeFactory>().AsSingle<SimulationCubeFactory>();
        _container.Bind<IMonoBehaviourFactory>().AsInstance(new MonoBehaviourFactory(_container));
        _container.Bind<MachineAssemblyService>().AsSingle<MachineAssemblyService>();
        _container.Bind<CubeBinder>().AsSingle<CubeBinder>();
        _container.Bind<MachineMover>().AsSingle<MachineMover>();
        _container.Bind<MachineConfigurator>().AsSingle<MachineConfigurator>();
        _container.Bind<MachineFactory>().AsSingle<MachineFactory>();
        _container.Bind<GroundHeight>().AsSingle<GroundHeight>();
        _container.Bind<GroundHeightProvider>().AsSingle<GroundHeightProvider>();
        _container.Bind<TargetingTicker>().AsSingle<TargetingTicker>();
        _container.Bind<MachineSpawner>().AsSingle<MachineSpawner>();
        _container.Bind<MachineSpawner2>().AsSingle<MachineSpawner2>();
        _container.Bind<Simulation.MachineSpawnEffect>().AsSingle<Simulation.MachineSpawnEffect>();

        // Machines spawn in an effect from the pool, with its sound; the spawners ask for the
        // colour palette as soon as they are built.
        GameObject spawnEffect = new GameObject("MachineSpawnEffect");
        spawnEffect.SetActive(false);
        spawnEffect.AddComponent<SpawnEffectController>();
        _container.Build<Simulation.MachineSpawnEffect>().Configure(spawnEffect, "MachineSpawn");
        _container.Build<MachineSpawner>();
        _container.Build<MachineSpawner2>();

        // The mode picker: battle online, classic, pit and ranked, each with its button and the
        // overlay that tells why it cannot be entered.
        _container.Bind<GameModeAvailabilityChecker>().AsSingle<GameModeAvailabilityChecker>();
        _container.Bind<bra>().AsSingle<bra>();
        _container.Bind<ask>().AsSingle<ask>();
        _container.Bind<bkq>().AsSingle<bkq>();
        _container.Bind<EnterPlanetDialogueScreen>().AsSingle<EnterPlanetDialogueScreen>();
        GameObject modePicker = new GameObject("EnterPlanetDialogue");
        modePicker.SetActive(false);
        foreach (string mode in new[] { "BattleOnline", "Classic", "Pit", "Ranked" })
        {
            GameObject modeObject = new GameObject(mode);
            modeObject.transform.SetParent(modePicker.transform, false);
            new GameObject("Button").AddComponent<UIButton>().transform.SetParent(modeObject.transform, false);
            new GameObject("Disabled").AddComponent<UILabel>().transform.SetParent(modeObject.transform, false);
        }
        EnterPlanetDialogueScreen modePickerScreen = _container.Build<EnterPlanetDialogueScreen>();
        modePickerScreen.SetDialogue(modePicker.AddComponent<Mothership.EnterPlanetDialogue>());
        _enginesRoot.AddComponent(modePickerScreen);
    }

    private void BindDamage()
    {
        // The battle's targets by type and id: their bodies, movement states and places, their
        // root objects, their hit points and their cubes that are not whole.
        _container.Bind<IPlayerStateProvider>().AsSingle<RigidbodyRegistry>();
        _container.Bind<IPlayerTransformProvider>().AsSingle<RigidbodyRegistry>();
        _container.Bind<ArenaLayout>().AsSingle<ArenaLayout>();
        _container.Bind<MachineHealthTracker>().AsSingle<MachineHealthTracker>();
        _container.Bind<IHitDamageApplier>().AsSingle<MachineHealthTracker>();
        _container.Bind<BeamHitService>().AsSingle<BeamHitService>();
        _container.Bind<PositionMap>().AsSingle<PositionMap>();
        _container.Bind<TargetBoundsTracker>().AsSingle<TargetBoundsTracker>();

        // Hits on cubes: the damage, the cubes cut off, the bodies brought up to date on the next
        // late tick, the effects and the reports.
        _container.Bind<CubeDamageHandler>().AsSingle<CubeDamageHandler>();
        _container.Bind<CubeCollector>().AsSingle<CubeCollector>();
        _container.Bind<IHitResolver>().AsSingle<CenterOfMassResolver>();
        _container.Bind<IHitNotifier>().AsSingle<CubeDestructionService>();
        _container.Bind<TargetingTicker>().AsSingle<TargetingTicker>();
        _container.Bind<ShotResolver>().AsSingle<ShotResolver>();
        _container.Bind<EntityRegistry>().AsSingle<EntityRegistry>();
        _container.Bind<CubeDestructionEffects>().AsSingle<CubeDestructionEffects>();
        _ticker.Add(_container.Build<TargetingTicker>());
        _container.Build<EntityRegistry>();

        // The effects of destroyed cubes; their pools are filled when the framework starts.
        DeadCubeEffectData deadCubeEffects = new DeadCubeEffectData();
        deadCubeEffects.deadCubePrefabPlayer = EffectPrefab("DeadCubePlayer");
        deadCubeEffects.protoniumDestroy = EffectPrefab("ProtoniumDestroy");
        deadCubeEffects.protoniumDestroy_E = EffectPrefab("ProtoniumDestroyEnemy");
        deadCubeEffects.protoniumDestroy_N = EffectPrefab("ProtoniumDestroyNeutral");
        deadCubeEffects.debrisPrefabPlayer = EffectPrefab("DebrisPlayer");
        PrefabRegistry prefabs = new PrefabRegistry();
        prefabs.explosionPrefab = EffectPrefab("Explosion");
        _container.Bind<PrefabRegistry>().AsInstance(prefabs);
        _container.Build<CubeDestructionEffects>().LoadEffectPrefabs(deadCubeEffects);

        // The crosshair's weapon state follows the local machine's active weapon manager.
        _container.Bind<ScreenNavigator>().AsSingle<ScreenNavigator>();
        _container.Bind<WeaponTargetTracker>().AsSingle<WeaponTargetTracker>();
        _ticker.Add(_container.Build<WeaponTargetTracker>());
    }

    private void BindNanoBeam()
    {
        // The nano beam's hit batches on team bases and fusion towers wait on the server's answer;
        // the fire commands themselves are built by the command builder.
        _container.Bind<DelayedEffectTicker>().AsSingle<DelayedEffectTicker>();
        _ticker.Add(_container.Build<DelayedEffectTicker>());

        // The beams' hits and updates are buffered by the scheduler (its commands are built when
        // the framework starts) and sent late in each frame; the beams read the machines' heal
        // multipliers (beam impacts from the server come through IZoneService, in BindTeamBases).
        _container.Bind<CommandScheduler>().AsSingle<CommandScheduler>();
        _container.Bind<CommandSchedulerTicker>().AsSingle<CommandSchedulerTicker>();
        _container.Bind<HealModifiers>().AsSingle<HealModifiers>();
        _container.Build<CommandScheduler>();
        _ticker.Add(_container.Build<CommandSchedulerTicker>());
    }

    private void BindWeapons()
    {
        // The rail guns' timings: the charge of each rail in turn, the time to charge again from
        // each count of rails left, and the delay between the shots of a volley.
        RailGunController.SetChargeTimes(new[] { 1f, 0.5f, 0.5f, 0.5f });
        RailGunController.SetShotTimes(new[] { 0.5f, 1f, 1.5f, 2f });
        RailGunController.SetFireDelay(0.25f);
        _container.Bind<ChargingAudio>().AsSingle<ChargingAudio>();
        _container.Bind<RemoteRailState>().AsSingle<RemoteRailState>();
        _container.Bind<WeaponRaycastContainer>().AsSingle<WeaponRaycastContainer>();

        // Overclock level-ups reach the weapons of the machine that levelled up, and show on it.
        _container.Bind<OverclockerEvents>().AsSingle<OverclockerEvents>();
        _container.Bind<OverclockerGraphicalEffects>().AsSingle<OverclockerGraphicalEffects>();
        _container.Bind<OverclockerLevelUpHandler>().AsSingle<OverclockerLevelUpHandler>();
        _container.Build<OverclockerGraphicalEffects>();
        _container.Build<OverclockerLevelUpHandler>();
        GameObject levelUpEffect = new GameObject("OverclockLevelUpEffect");
        Simulation.OverclockLevelUpEffectData levelUpData = levelUpEffect.AddComponent<Simulation.OverclockLevelUpEffectData>();
        levelUpData.overclockEffectPrefab = EffectPrefab("OverclockLevelUp");
        levelUpData.audioEffectName = "OverclockLevelUp";
        _container.Inject(levelUpData);

        // The HUD's crosshair, with the rail gun's in its big and little forms.
        GameObject hud = new GameObject("Crosshair");
        GameObject railCrosshair = new GameObject("RailGunCrosshair");
        railCrosshair.SetActive(false);
        railCrosshair.transform.SetParent(hud.transform, false);
        RailGunCrosshairInfo rail = railCrosshair.AddComponent<RailGunCrosshairInfo>();
        rail.bigParent = CrosshairForm(railCrosshair, "Big", rail.bigInfo);
        rail.littleParent = CrosshairForm(railCrosshair, "Little", rail.littleInfo);
        CrosshairWidget crosshair = hud.AddComponent<CrosshairWidget>();
        crosshair.RailGunCrosshair = rail;
        _container.Inject(crosshair);
        _container.Bind<CrosshairWidget>().AsInstance(crosshair);

        // Shots heard from the server: another player's rail gun charging, a level-up.
        CommandBuilder commands = _container.Build<CommandBuilder>();
        NetworkEventBinder binder = _container.Build<NetworkEventBinder>();
        binder.BindCommand<RailGunStatePayload>(NetworkEvents.NetworkEvent.RailGunState, commands.Build<RemoteRailGunStateCommand>());
        binder.BindCommand<OverclockerLevelData>(NetworkEvents.NetworkEvent.OverclockLevelUp, commands.Build<OverclockLevelUpCommand>());
    }

    private void BindHints()
    {
        _container.Bind<Svelto.DataStructures.WeakReference<IEntitySystemContext>>().AsInstance(new Svelto.DataStructures.WeakReference<IEntitySystemContext>(this));
        _container.Bind<HintManager>().AsSingle<HintManager>();
        _container.Bind<HintEventDispatcher>().AsSingle<HintEventDispatcher>();
        _container.Bind<SessionController>().AsSingle<SessionController>();
        _container.Bind<CubePlacementFailureNotifier>().AsSingle<CubePlacementFailureNotifier>();
        _container.Bind<PurchaseController>().AsSingle<PurchaseController>();
        _container.Bind<TopBarController>().AsSingle<TopBarController>();

        // The garage's screens start hidden; the garage screen's panel is the garage view.
        GameObject cubeSelectorPanel = new GameObject("CubeSelector");
        cubeSelectorPanel.SetActive(false);
        GameObject depotPanel = new GameObject("Depot");
        depotPanel.SetActive(false);
        GameObject techTreePanel = new GameObject("TechTree");
        techTreePanel.SetActive(false);
        CubeSelectorController cubeSelector = new CubeSelectorController(cubeSelectorPanel);
        DepotController depot = new DepotController(depotPanel);
        TechTreeController techTree = new TechTreeController(techTreePanel);
        GarageController garage = new GarageController(_container.Build<Mothership.GarageView>().gameObject);
        _container.Bind<CubeSelectorController>().AsInstance(cubeSelector);
        _container.Bind<ICubeHolder>().AsInstance(cubeSelector);
        _container.Bind<DepotController>().AsInstance(depot);
        _container.Bind<TechTreeController>().AsInstance(techTree);
        _container.Bind<GarageController>().AsInstance(garage);
        _enginesRoot.AddComponent(cubeSelector);
        _enginesRoot.AddComponent(depot);
        _enginesRoot.AddComponent(techTree);
        _enginesRoot.AddComponent(garage);

        // The hint tracker takes the player's input from the input engine until its input hints
        // are done.
        InputEngine input = new InputEngine();
        _enginesRoot.AddEngine(input);
        _ticker.Add(input);
        _container.Bind<HintTrackerComponent>().AsSingle<HintTrackerComponent>();
        HintTrackerComponent hints = _container.Build<HintTrackerComponent>();
        _enginesRoot.AddComponent(hints);

        // The local player's weapons are watched for shots once its machine is built.
        GameplayRules rules = _container.Build<GameplayRules>();
        _container.Build<GameEventSource>().AddEntityBuiltListener(delegate(EntityBuildArgs machine)
        {
            GameObject root = machine.machineInfo.CompoundCollider;
            if (root != null && rules.IsLocalPlayer(TargetType.Player, machine.playerId))
                hints.SubscribeWeapons(root.GetComponentsInChildren<BaseWeapon>());
        });
    }

    void IEntitySystemContext.RemoveComponent(IComponent component)
    {
        _enginesRoot.RemoveComponent(component);
    }

    private void BindRockets()
    {
        // The delay between the rockets of the local machine's launchers, by how many launchers it
        // has (the last for any more).
        TargetLockController.SetLockDelays(new[] { 0.5f, 0.3f, 0.2f });
        _container.Bind<TargetingFeedback>().AsSingle<TargetingFeedback>();
        _container.Bind<LockOnNotifierEngine>().AsSingle<LockOnNotifierEngine>();

        // The rocket launcher crosshair: its energy bar, the lock sprites of each count, the parts
        // shown while rockets can and cannot fire, and the markers on the target.
        CrosshairWidget crosshair = _container.Build<CrosshairWidget>();
        GameObject rocketCrosshair = new GameObject("RocketLauncherCrosshair");
        rocketCrosshair.SetActive(false);
        rocketCrosshair.transform.SetParent(crosshair.transform, false);
        RocketLauncherCrosshairInfo rockets = rocketCrosshair.AddComponent<RocketLauncherCrosshairInfo>();
        rockets.Colourable = CrosshairPart(rocketCrosshair, "Colourable", 1);
        rockets.ChargeBar = CrosshairPart(rocketCrosshair, "Charge", 1).GetComponentInChildren<UISprite>(true);
        GameObject locks = CrosshairPart(rocketCrosshair, "Locks", 4);
        for (int i = 0; i < 4; i++)
            rockets.Locks.Add(locks.transform.GetChild(i).gameObject);
        rockets.NoFire = CrosshairPart(rocketCrosshair, "NoFire", 1);
        rockets.TargetIndicator = CrosshairPart(rocketCrosshair, "Target", 0);
        rockets.TargetIndicator.AddComponent<UISprite>();
        rockets.AcquiringTargetIndicator = CrosshairPart(rocketCrosshair, "Acquiring", 0);
        rockets.AcquiringTargetIndicator.AddComponent<UISprite>();
        crosshair.RocketLauncherCrosshair = rockets;

        // Another player's lock on this player's machine comes back from the server as an alert.
        CommandBuilder commands = _container.Build<CommandBuilder>();
        NetworkEventBinder binder = _container.Build<NetworkEventBinder>();
        binder.BindCommand<LockOnData>(NetworkEvents.NetworkEvent.LockOnNotification, commands.Build<SetPlayerLockAlertCommand>());
    }

    private void BindTeamBases()
    {
        // Tesla rams, the replay of other players' hits, and the battle's team bases and fusion
        // towers with the battle stats view that shows the towers.
        _container.Bind<bxa>().AsSingle<bxa>();
        _container.Bind<IZoneService>().AsSingle<IZoneService>();
        _container.Bind<SimulationCubeResolver>().AsSingle<SimulationCubeResolver>();
        // The weapons of each machine by cell, kept as the machines are built, name the effect a
        // replayed shot plays.
        _container.Bind<WeaponLibrary>().AsSingle<WeaponLibrary>();
        _container.Build<WeaponLibrary>();
        _container.Bind<bny>().AsSingle<bny>();
        _container.Bind<os>().AsSingle<os>();
        _container.Bind<BattleStatsPresenter>().AsSingle<BattleStatsPresenter>();

        // The machineCenter layer's colliders (a ram's blades behind the one in use) touch nothing.
        for (int layer = 0; layer < 32; layer++)
            Physics.IgnoreLayerCollision(LayerIds.machineCenter, layer);

        GameObject stats = new GameObject("NormalModeBattleStats");
        Simulation.NormalModeBattleStatsView view = stats.AddComponent<Simulation.NormalModeBattleStatsView>();
        view.friendSliderForeground = StatsSprite(stats, "FriendSlider");
        view.friendSliderBackground = StatsSprite(stats, "FriendSliderBackground");
        view.enemySliderForeground = StatsSprite(stats, "EnemySlider");
        view.enemySliderBackground = StatsSprite(stats, "EnemySliderBackground");
        view.TowerHexagons = new[] { StatsSprite(stats, "Tower0"), StatsSprite(stats, "Tower1"), StatsSprite(stats, "Tower2") };
        view.TeamUpgrades = new[] { StatsSprite(stats, "TeamUpgrade0"), StatsSprite(stats, "TeamUpgrade1"), StatsSprite(stats, "TeamUpgrade2") };
        view.EnemyUpgrades = new[] { StatsSprite(stats, "EnemyUpgrade0"), StatsSprite(stats, "EnemyUpgrade1"), StatsSprite(stats, "EnemyUpgrade2") };
        view.protonivityTeamLabel = StatsPart(stats, "ProtonivityTeam").AddComponent<UILabel>();
        view.protonivityEnemyLabel = StatsPart(stats, "ProtonivityEnemy").AddComponent<UILabel>();
        view.reduceTimeTeamLabel = StatsPart(stats, "ReduceTimeTeam").AddComponent<UILabel>();
        view.reduceTimeEnemyLabel = StatsPart(stats, "ReduceTimeEnemy").AddComponent<UILabel>();
        view.fusionTowersPanel = StatsPart(stats, "FusionTowersPanel");
        view.fusionTowersPanel.SetActive(false);
        view.timer = StatsPart(stats, "Timer");
        view.friendColour = new Color(0f, 0.5f, 1f, 1f);
        view.enemyColour = new Color(1f, 0.2f, 0f, 1f);
        view.upgradesInactiveColour = new Color(0.5f, 0.5f, 0.5f, 1f);
        _container.Inject(view);

        // Hits on team bases and fusion tower owners, heard from the server.
        CommandBuilder commands = _container.Build<CommandBuilder>();
        NetworkEventBinder binder = _container.Build<NetworkEventBinder>();
        binder.BindCommand<TeamBaseData>(NetworkEvents.NetworkEvent.TeamBaseHit, commands.Build<TeamBaseCommand>());
        binder.BindCommand<MachineStateSerializer>(NetworkEvents.NetworkEvent.TeamBaseNanoBeamHit, commands.Build<ProcessTeamCommand>());
        binder.BindCommand<bnf>(NetworkEvents.NetworkEvent.FusionTowerState, commands.Build<FusionTowerCommand>());
        // Another player's shot that damaged nothing, replayed with its weapon's effect.
        binder.BindCommand<FireCommandData>(NetworkEvents.NetworkEvent.FireWeapon, commands.Build<FireWeaponCommand>());
    }

    private static UISprite StatsSprite(GameObject stats, string name)
    {
        return StatsPart(stats, name).AddComponent<UISprite>();
    }

    private static GameObject StatsPart(GameObject stats, string name)
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(stats.transform, false);
        return part;
    }

    /// <summary>
    /// One form of the rail gun crosshair: a sprite that fades, four that move with the spread,
    /// four secondary ones, four charge cells and the part that turns with the charge.
    /// </summary>
    private static GameObject CrosshairForm(GameObject crosshair, string name, RailGunCrosshairInfo.CrossHairInfo info)
    {
        GameObject form = new GameObject(name);
        form.transform.SetParent(crosshair.transform, false);
        GameObject fading = CrosshairPart(form, "Fading", 1);
        info.transparencyParents = new[] { fading };
        info.moveableSpritesParent = CrosshairPart(form, "Moving", 4);
        info.secondarySpritesParent = CrosshairPart(form, "Secondary", 4);
        info.chargedCells = CrosshairPart(form, "Cells", 4).GetComponentsInChildren<UISprite>(true);
        info.chargeParent = CrosshairPart(form, "Charge", 0);
        return form;
    }

    private static GameObject CrosshairPart(GameObject form, string name, int sprites)
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(form.transform, false);
        for (int i = 0; i < sprites; i++)
        {
            GameObject sprite = new GameObject(name + i);
            sprite.transform.SetParent(part.transform, false);
            sprite.transform.localRotation = Quaternion.AngleAxis(90f * i, Vector3.forward);
            sprite.AddComponent<UISprite>();
        }
        return part;
    }

    private static GameObject EffectPrefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<ParticleSystem>();
        return prefab;
    }
}
