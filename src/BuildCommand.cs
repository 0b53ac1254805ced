using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Grants an award on this client: its count is added to the player's score.
/// </summary>
internal sealed class BuildCommand : ICommand
{
    private BuildRequest _request;

    [Inject] internal EffectsDispatcher Stats { private get; set; }

    public ICommand Inject(ref BuildRequest request)
    {
        _request = request;
        return this;
    }

    public void Execute()
    {
        uint score = Stats.GetStat(_request.playerId, InGameStatId.Score);
        Stats.pzu(_request.playerId, InGameStatId.Score, score + _request.count);
        Utility.Console.Log("Award " + _request.tier + " x" + _request.count + " to player " + _request.playerId + " for " + _request.subjectId);
    }
}
