using Svelto.Context;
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

        BindFoundation();
        BindNetwork();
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
}
