/// <summary>
/// What a peer tells its subscribed dispatchers: each incoming event, and when it is ready or closed.
/// </summary>
internal interface IEventDispatcher
{
    void DispatchEvent(ExitGames.Client.Photon.EventData eventData);
    void InvokeReady();
    void InvokeClosed();
}
