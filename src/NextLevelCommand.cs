using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Moves the match on to its next level.
/// </summary>
internal sealed class NextLevelCommand : ICommand
{
    [Inject] internal GameplayRules Rules { private get; set; }

    public void Execute()
    {
        Rules.SetCurrentLevel(Rules.GetCurrentLevel() + 1);
    }
}
