/*
 * Registers tickables with one shared TickBehaviour in the scene, creating it if none exists. Each
 * object is added to or removed from every loop (update, physics, late) whose interface it
 * implements.
 */
using Svelto.Ticker;
using UnityEngine;

internal sealed class TickerService : ITicker
{
    private readonly TickBehaviour tickBehaviour;

    public TickerService()
    {
        // Reuses the first TickBehaviour found in the scene, and only creates a new object when
        // there is none.
        tickBehaviour = Object.FindObjectOfType<TickBehaviour>();
        if (tickBehaviour == null)
        {
            GameObject tickerObject = new GameObject(StringDecoder.GetString(-1602870467));
            tickBehaviour = tickerObject.AddComponent<TickBehaviour>();
        }
    }

    public void Add(ITickableBase tickable)
    {
        // The checks are independent, so an object implementing several interfaces joins each
        // matching loop.
        if (tickable is ITickable)
        {
            tickBehaviour.Add(tickable as ITickable);
        }
        if (tickable is IPhysicallyTickable)
        {
            tickBehaviour.AddPhysic(tickable as IPhysicallyTickable);
        }
        if (tickable is ILateTickable)
        {
            tickBehaviour.AddLate(tickable as ILateTickable);
        }
    }

    public void Remove(ITickableBase tickable)
    {
        if (tickable is ITickable)
        {
            tickBehaviour.Remove(tickable as ITickable);
        }
        if (tickable is IPhysicallyTickable)
        {
            tickBehaviour.RemovePhysic(tickable as IPhysicallyTickable);
        }
        if (tickable is ILateTickable)
        {
            tickBehaviour.RemoveLate(tickable as ILateTickable);
        }
    }
}
