using Svelto.IoC;

/// <summary>
/// The cubes of one type of target a shot damaged: the damage is applied here and the report goes
/// to the server with that target type's event.
/// </summary>
internal abstract class HitReportCommand : SendEventCommand<HitReport>
{
    private readonly TargetType _targetType;

    protected HitReportCommand(TargetType targetType, NetworkEvents.NetworkEvent networkEvent) : base(networkEvent)
    {
        _targetType = targetType;
    }

    [Inject]
    internal CubeDestructionEffects Damage { private get; set; }

    public override void Execute()
    {
        Damage.ApplyHits(Data.hits, Data.shooterId, Data.time, _targetType);
        base.Execute();
    }
}
