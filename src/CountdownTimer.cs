/*
 * A ticked timer that moves its remaining time down or up each frame and passes the value to
 * subscribed handlers on every tick, even when stopped. Start picks the direction from a game
 * flag.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Ticker;

internal sealed class CountdownTimer : IWaitForFrameworkInitialization, ITickable, ITickableBase
{
    private float remainingTime;
    private DateTime startTime;
    private int direction;
    private bool isRunning;
    private Action<float> tickHandler;

    public CountdownTimer()
    {
        startTime = DateTime.Now;
        tickHandler = delegate { };
    }

    /// <summary>
    /// Synchronized locks the instance, so handler adds and removes from different threads don't
    /// interleave.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTickHandler(Action<float> handler)
    {
        tickHandler += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTickHandler(Action<float> handler)
    {
        tickHandler -= handler;
    }

    public void OnFrameworkInitialized()
    {
        startTime = DateTime.Now;
    }

    public void Start()
    {
        // A direction of 1 counts up and -1 counts down.
        direction = ModeGate.lzi(GameFlags.abpb()) ? 1 : -1;
        isRunning = true;
    }

    public void Stop()
    {
        isRunning = false;
    }

    public void SetRemainingTime(float time)
    {
        remainingTime = time;
    }

    public float GetRemainingTime()
    {
        return remainingTime;
    }

    public DateTime GetStartTime()
    {
        return startTime;
    }

    public void Tick(float deltaTime)
    {
        // Time moves only while the timer is running and above zero. When counting down, it is
        // clamped to 0 and stopped. When counting up, nothing stops it here.
        if (isRunning && remainingTime > 0f)
        {
            remainingTime += deltaTime * direction;
            if (remainingTime <= 0f)
            {
                remainingTime = 0f;
                Stop();
            }
        }
        tickHandler(remainingTime);
    }
}
