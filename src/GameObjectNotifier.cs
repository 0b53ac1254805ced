using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Multicast GameObject event that starts with a no-op delegate, so Notify never has to check for
/// null.
/// </summary>
internal sealed class GameObjectNotifier
{
    public GameObjectNotifier()
    {
        if (GameObjectNotifier.emptyListener == null)
        {
            GameObjectNotifier.emptyListener = new Action<GameObject>(DoNothing);
        }
        this.listeners = GameObjectNotifier.emptyListener;
    }


    /// <summary>
    /// Add and Remove lock on the instance so that concurrent subscriptions do not lose each
    /// other's combine.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddListener(Action<GameObject> A_1)
    {
        this.listeners = (Action<GameObject>)Delegate.Combine(this.listeners, A_1);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<GameObject> A_1)
    {
        this.listeners = (Action<GameObject>)Delegate.Remove(this.listeners, A_1);
    }

    /// <summary>
    /// Not synchronized; it invokes whatever delegate chain is current at the time of the call.
    /// </summary>
    public void Notify(GameObject A_0)
    {
        this.listeners(A_0);
    }

    private static void DoNothing(GameObject A_0)
    {
    }

    private Action<GameObject> listeners;

    private static Action<GameObject> emptyListener;
}
