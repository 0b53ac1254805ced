/// <summary>
/// A listener that hands its event's data to one callback.
/// </summary>
internal interface IDataListener<T> : IEventListenerBase
{
    void SetCallback(System.Action<T> callback);
}
