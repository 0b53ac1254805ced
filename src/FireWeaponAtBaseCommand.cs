/*
 * Handles a shot at a team base by first activating the injected effect ticker for the hit report
 * with the TeamBase target type, then sending a FireWeaponAtBase network event that carries the
 * same report. Inject must run before Execute to supply the report.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class FireWeaponAtBaseCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private HitReport _hitReport;
    private NetworkEventSender _dispatcher;
    private DelayedEffectTicker _targetingService;

    public FireWeaponAtBaseCommand() {}

    [Inject]
    public NetworkEventSender Dispatcher
    {
        private get { return _dispatcher; }
        set { _dispatcher = value; }
    }

    [Inject]
    public DelayedEffectTicker TargetingService
    {
        private get { return _targetingService; }
        set { _targetingService = value; }
    }

    public ICommand Inject(object value)
    {
        // Because of "as", a value that is not a HitReport becomes null, and that null is passed
        // on to both calls in Execute.
        _hitReport = value as HitReport;
        return this;
    }
    
    public void Execute()
    {
        TargetingService.Activate(_hitReport, TargetType.TeamBase);

        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtBase, _hitReport);
    }
}
