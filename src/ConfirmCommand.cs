using Svelto.Command;

/// <summary>
/// The player's answer to an error dialogue: a confirmed error leaves the lobby server, as the
/// pause menu's quit leaves the game server.
/// </summary>
internal sealed class ConfirmCommand : IInjectableCommand<bool>
{
    private bool _confirmed;

    public ICommand Inject(bool confirmed)
    {
        _confirmed = confirmed;
        return this;
    }

    public void Execute()
    {
        if (_confirmed)
            NetworkConnector.GetInstance().Disconnect();
    }
}
