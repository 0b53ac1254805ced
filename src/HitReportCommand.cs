using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The cubes of one type of target a shot damaged: the damage is applied here and the report goes
/// to the server with that target type's event.
/// </summary>
internal abstract class HitReportCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private readonly TargetType _targetType;
    private readonly NetworkEvents.NetworkEvent _networkEvent;
    private HitReport _report;

    protected HitReportCommand(TargetType targetType, NetworkEvents.NetworkEvent networkEvent)
    {
        _targetType = targetType;
        _networkEvent = networkEvent;
    }

    [Inject]
    internal CubeDestructionEffects Damage { private get; set; }

    [Inject]
    internal NetworkEventSender NetworkSender { private get; set; }

    public ICommand Inject(object payload)
    {
        _report = payload as HitReport;
        return this;
    }

    public void Execute()
    {
        Damage.ApplyHits(_report.hits, _report.shooterId, _report.time, _targetType);
        NetworkSender.SendEvent(_networkEvent, _report);
    }
}
