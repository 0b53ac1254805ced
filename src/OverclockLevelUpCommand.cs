using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A level-up the server announces goes to the overclock's listeners.
/// </summary>
internal sealed class OverclockLevelUpCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private OverclockerLevelData _data;

    [Inject]
    internal OverclockerEvents Overclocker { private get; set; }

    public ICommand Inject(object payload)
    {
        _data = payload as OverclockerLevelData;
        return this;
    }

    public void Execute()
    {
        Overclocker.RaiseLevelUp(_data.playerId, _data.level, _data);
    }
}
