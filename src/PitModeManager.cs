using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Pit mode's hold on the game server: when the connection ends without the player leaving, the
/// player is told that the connection was lost. PrepareExit marks the coming disconnect as the
/// player's own.
/// </summary>
internal sealed class PitModeManager : IInjectionListener
{
    private bool _exitPrepared;

    [Inject] internal NetworkEventDispatcher2 ConnectionEvents { private get; set; }

    void IInjectionListener.OnDependenciesInjected()
    {
        ConnectionEvents.AddListener(NetworkEvents.NetworkEvent.OnDisconnectedFromServer, OnConnectionEnded);
        ConnectionEvents.AddListener(NetworkEvents.NetworkEvent.OnConnectionLost, OnConnectionEnded);
    }

    public void PrepareExit()
    {
        _exitPrepared = true;
    }

    private void OnConnectionEnded(object _)
    {
        if (_exitPrepared)
            _exitPrepared = false;
        else
            ErrorWindow.ShowStandardErrorWindow(new ServiceBehaviour(StringTableBase<StringTable>.Instance.GetString("strConnectionLostTitle"), StringTableBase<StringTable>.Instance.GetString("strConnectionLostBody")));
    }
}
