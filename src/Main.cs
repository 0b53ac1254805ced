using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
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
internal sealed class Main : MonoBehaviour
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
        BindRequests();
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
}
