using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The cubes of fusion towers a shot damaged: the damage is applied here and the report goes to
/// the server.
/// </summary>
internal sealed class mb : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private HitReport _report;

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
        Damage.ApplyHits(_report.hits, _report.shooterId, _report.time, TargetType.FusionTower);
        NetworkSender.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtFusionTower, _report);
    }
}
