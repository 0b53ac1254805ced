using System;
using System.Collections.Generic;

/// <summary>
/// Battle events about the players' machines: a machine was built, and a dead player's respawn
/// wait started (with its length in seconds) or was cancelled.
/// </summary>
internal sealed class GameEventSource
{
    private Action<EntityBuildArgs> _entityBuilt = delegate { };
    private Action<int, int> _waitTimeStarted = delegate { };
    private Action<int> _waitTimeCancelled = delegate { };
    private readonly Dictionary<Type, Delegate> _messages = new Dictionary<Type, Delegate>();

    public void AddEntityBuiltListener(Action<EntityBuildArgs> listener)
    {
        _entityBuilt += listener;
    }

    public void RemoveEntityBuiltListener(Action<EntityBuildArgs> listener)
    {
        _entityBuilt -= listener;
    }

    public void wge(Action<int, int> listener)
    {
        _waitTimeStarted += listener;
    }

    public void wgf(Action<int, int> listener)
    {
        _waitTimeStarted -= listener;
    }

    public void wgg(Action<int> listener)
    {
        _waitTimeCancelled += listener;
    }

    public void wgh(Action<int> listener)
    {
        _waitTimeCancelled -= listener;
    }

    public void RaiseEntityBuilt(EntityBuildArgs args)
    {
        _entityBuilt(args);
    }

    public void RaiseWaitTimeStarted(int playerId, int waitSeconds)
    {
        _waitTimeStarted(playerId, waitSeconds);
    }

    public void RaiseWaitTimeCancelled(int playerId)
    {
        _waitTimeCancelled(playerId);
    }

    /// <summary>
    /// Messages by type: listeners of a type hear every message of it published; a listener is
    /// removed by an equal delegate (same method and target).
    /// </summary>
    public void Subscribe<T>(Action<T> listener)
    {
        Delegate listeners;
        _messages.TryGetValue(typeof(T), out listeners);
        _messages[typeof(T)] = Delegate.Combine(listeners, listener);
    }

    public void Unsubscribe<T>(Action<T> listener)
    {
        Delegate listeners;
        if (_messages.TryGetValue(typeof(T), out listeners))
        {
            _messages[typeof(T)] = Delegate.Remove(listeners, listener);
        }
    }

    public void Publish<T>(T message)
    {
        Delegate listeners;
        if (_messages.TryGetValue(typeof(T), out listeners) && listeners != null)
        {
            ((Action<T>)listeners)(message);
        }
    }
}
