using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sets the match up at the level the server names.
/// </summary>
internal sealed class MatchBuilder : IInjectableCommand<int>
{
    private int _level;

    [Inject] internal GameplayRules Rules { private get; set; }

    public ICommand Inject(int level)
    {
        _level = level;
        return this;
    }

    public void Execute()
    {
        Rules.SetCurrentLevel(_level);
    }
}
