/// <summary>
/// A listener that hands two values of its event to one callback.
/// </summary>
internal interface IDualDataListener<T0, T1> : IEventListenerBase
{
    void SetCallback(System.Action<T0, T1> callback);
}
