using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sets a player up for a new life: its target is back in play.
/// </summary>
internal sealed class PlayerInitializationTask : IInjectableCommand<int>
{
    private int _playerId;

    [Inject] internal GameRules Rules { private get; set; }

    public ICommand Inject(int playerId)
    {
        _playerId = playerId;
        return this;
    }

    public void Execute()
    {
        Rules.EnableTarget(TargetType.Player, _playerId);
    }
}
