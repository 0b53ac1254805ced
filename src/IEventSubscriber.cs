using System;

/// <summary>
/// Where listeners for server events are added and removed.
/// </summary>
internal interface IEventSubscriber
{
    TListener AddListener<TListener>(Action callback) where TListener : IEventListenerBase;
    TListener AddListener<TListener, TData>(Action<TData> callback) where TListener : IDataListener<TData>;
    TListener AddListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : IDualDataListener<TData1, TData2>;
    void RemoveListener(ICallbackTarget listener);
}
