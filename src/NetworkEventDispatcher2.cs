using System;
using System.Collections.Generic;

/// <summary>
/// The connection's event bus: an event dispatched here reaches the listeners added for it, with
/// the data given (null when none).
/// </summary>
internal sealed class NetworkEventDispatcher2
{
    private readonly Dictionary<object, Action<object>> _listeners = new Dictionary<object, Action<object>>();

    public void AddListener<T>(T networkEvent, Action<object> listener)
    {
        Action<object> listeners;
        _listeners.TryGetValue(networkEvent, out listeners);
        _listeners[networkEvent] = listeners + listener;
    }

    public void Dispatch<T>(T networkEvent)
    {
        Dispatch(networkEvent, null);
    }

    public void Dispatch<T>(T networkEvent, object data)
    {
        Action<object> listeners;
        if (_listeners.TryGetValue(networkEvent, out listeners))
            listeners(data);
    }
}
