using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Leaves the game server: the client disconnects (the pause menu's quit asks for it for the
/// player).
/// </summary>
internal sealed class DisconnectFromServerCommand : IInjectableCommand<bool>
{
    private bool _playerAsked;

    [Inject] internal INetworkConnectionClient Connection { private get; set; }

    public ICommand Inject(bool playerAsked)
    {
        _playerAsked = playerAsked;
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log("Leaving the game server" + (_playerAsked ? " as the player asked" : string.Empty));
        Connection.Disconnect();
    }
}
