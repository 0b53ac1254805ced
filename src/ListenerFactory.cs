using System;

/// <summary>
/// Makes each listener new and hands it its callback.
/// </summary>
internal sealed class ListenerFactory : IListenerFactory
{
    public TListener CreateListener<TListener>(Action callback) where TListener : IEventListenerBase
    {
        TListener listener = Create<TListener>();
        // A listener without data has no common interface for its callback: it takes it through
        // its own SetCallback(Action).
        typeof(TListener).GetMethod("SetCallback", new Type[] { typeof(Action) }).Invoke(listener, new object[] { callback });
        return listener;
    }

    public TListener CreateListener<TListener, TData>(Action<TData> callback) where TListener : IDataListener<TData>
    {
        TListener listener = Create<TListener>();
        listener.SetCallback(callback);
        return listener;
    }

    public TListener CreateListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : IDualDataListener<TData1, TData2>
    {
        TListener listener = Create<TListener>();
        listener.SetCallback(callback);
        return listener;
    }

    private static TListener Create<TListener>()
    {
        return (TListener)Activator.CreateInstance(typeof(TListener), true);
    }
}
