/*
 * Runs a repeating cycle of timed work for the rest of the game by holding multicast listener
 * lists and forwarding scheduled callbacks to a frame queue and a timed-action queue. After
 * injection it registers RecalculateElapsed with the injected CleanupService and sets default
 * durations, and it unregisters on framework destruction. Each Tick notifies tick listeners,
 * advances the frame queue, then either fires restart listeners or processes timed actions with
 * the action delay. EndCycle resets per-cycle state, pushes a computed elapsed value into the
 * frame queue and clears the restart flag, while CompleteCycle marks the engine ready and
 * completes the timed actions.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using System;
using System.Runtime.CompilerServices;

sealed class ClockEngine : IInjectionListener, IWaitForFrameworkDestruction
{
    private FrameEventQueue _frameEvents = new FrameEventQueue();
    private TimedActionQueue _timedActions = new TimedActionQueue();

    /// <summary>
    /// Starts true. Tick sets it false on a normal frame, and a restarting Tick or CompleteCycle
    /// sets it back to true.
    /// </summary>
    public bool IsReady = true;

    /// <summary>
    /// Set by RequestRestart and cleared only at the end of EndCycle, so every Tick in between
    /// takes the restart branch and skips timed actions.
    /// </summary>
    private bool _restartRequested;
    /// <summary>
    /// Item count seen by the last NotifyItemsChanged. EndCycle resets it to zero, so the first
    /// notification after a cycle reports the whole list as added.
    /// </summary>
    private int _lastItemCount;

    /// <summary>
    /// Each list starts with a no-op lambda that no Remove call can take out, so Invoke never runs
    /// on a null delegate, even after every subscriber has been removed.
    /// </summary>
    private Action<int> _tickListeners = (int frame) => { };
    private Action _cycleStartListeners = () => { };
    private Action _cycleEndListeners = () => { };
    private Action _restartListeners = () => { };
    private Action<FasterList<bool>, int> _itemsChangedListeners = (FasterList<bool> items, int added) => { };

    private CountdownTimer _timeSource;
    private CleanupService _scheduler;

    private int _pauseDuration;
    private int _stepDuration;
    private int _actionDelay;
    private int _totalDuration;

    public ClockEngine()
    {

    }

    /// <summary>
    /// Synchronized locks the instance, so concurrent += and -= cannot lose an update; the Invoke
    /// calls elsewhere take no lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTickListener(Action<int> callback)
    {
        _tickListeners += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTickListener(Action<int> callback)
    {
        _tickListeners -= callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCycleStartListener(Action callback)
    {
        _cycleStartListeners += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCycleStartListener(Action callback)
    {
        _cycleStartListeners -= callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCycleEndListener(Action callback)
    {
        _cycleEndListeners += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCycleEndListener(Action callback)
    {
        _cycleEndListeners -= callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRestartListener(Action callback)
    {
        _restartListeners += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRestartListener(Action callback)
    {
        _restartListeners -= callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddItemsChangedListener(Action<FasterList<bool>, int> callback)
    {
        _itemsChangedListeners += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveItemsChangedListener(Action<FasterList<bool>, int> callback)
    {
        _itemsChangedListeners -= callback;
    }

    /// <summary>
    /// The Scheduler must already be injected here. The defaults are 300 pause, 30 step, 20 action
    /// delay and 300 total duration.
    /// </summary>
    void IInjectionListener.OnDependenciesInjected()
    {
        Scheduler.AddListener(RecalculateElapsed);
        SetPauseDuration(300);
        SetStepDuration(30);
        SetActionDelay(20);
        SetTotalDuration(300);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Scheduler.RemoveListener(RecalculateElapsed);
    }

    [Inject]
    internal CountdownTimer TimeSource
    {
        private get
        {
            return _timeSource;
        }
        set
        {
            _timeSource = value;
        }
    }

    [Inject]
    internal CleanupService Scheduler
    {
        private get
        {
            return _scheduler;
        }
        set
        {
            _scheduler = value;
        }
    }

    public int GetPauseDuration()
    {
        return _pauseDuration;
    }

    private void SetPauseDuration(int pauseDuration)
    {
        _pauseDuration = pauseDuration;
    }

    public int GetStepDuration()
    {
        return _stepDuration;
    }

    private void SetStepDuration(int stepDuration)
    {
        _stepDuration = stepDuration;
    }

    public int GetActionDelay()
    {
        return _actionDelay;
    }

    private void SetActionDelay(int actionDelay)
    {
        _actionDelay = actionDelay;
    }

    public int GetTotalDuration()
    {
        return _totalDuration;
    }

    private void SetTotalDuration(int totalDuration)
    {
        _totalDuration = totalDuration;
    }

    public void ScheduleFrameAction(Action callback)
    {
        _frameEvents.AddFrameAction(callback);
    }

    public void UnscheduleFrameAction(Action callback)
    {
        _frameEvents.RemoveFrameAction(callback);
    }

    public void ScheduleFrameTick(Action<int> callback)
    {
        _frameEvents.AddFrameTick(callback);
    }

    public void ScheduleTimedAction(Action callback)
    {
        _timedActions.AddAction(callback);
    }

    public void ScheduleTimedValueAction(Action<double> callback)
    {
        _timedActions.AddValueAction(callback);
    }

    public void ScheduleFrameEnd(Action callback)
    {
        _frameEvents.AddFrameEnd(callback);
    }

    public void UnscheduleFrameEnd(Action callback)
    {
        _frameEvents.RemoveFrameEnd(callback);
    }

    public void ScheduleFrameStep(Action<int> callback)
    {
        _frameEvents.AddFrameStep(callback);
    }

    public void UnscheduleTimedAction(Action callback)
    {
        _timedActions.RemoveAction(callback);
    }

    public void UnscheduleTimedValueAction(Action<double> callback)
    {
        _timedActions.RemoveValueAction(callback);
    }

    public void SetElapsed(float elapsed)
    {
        _frameEvents.SetElapsed(elapsed);
    }

    public void ProcessTimedActions()
    {
        _timedActions.Process(GetActionDelay());
    }

    public int GetFrameTime()
    {
        return _frameEvents.GetFrameTime();
    }

    public void Configure(int pauseDuration, int stepDuration, int actionDelay, int totalDuration)
    {
        SetPauseDuration(pauseDuration);
        SetStepDuration(stepDuration);
        SetActionDelay(actionDelay);
        SetTotalDuration(totalDuration);

        // RecalculateElapsed runs only while the time source has time left, so the new total
        // duration takes effect at once during a running countdown.
        if (TimeSource.GetRemainingTime() > 0f)
        {
            RecalculateElapsed();
        }
    }

    public void RequestRestart()
    {
        _restartRequested = true;
    }

    public void Tick(int frame)
    {
        _tickListeners.Invoke(frame);

        // The frame queue advances before the restart check, so frame work runs on restarting
        // ticks too.
        _frameEvents.Advance();

        if (_restartRequested)
        {
            IsReady = true;

            _restartListeners.Invoke();
        }
        else
        {
            IsReady = false;
            ProcessTimedActions();
        }
    }

    public void EndCycle(float startTime, int frames)
    {
        _cycleStartListeners.Invoke();

        _lastItemCount = 0;

        _timedActions.Reset();

        // The calculation uses the time source's remaining time: with frames 60, remaining 10 and
        // startTime 4, elapsed is 60 - (10 - 4) = 54.
        float elapsed = frames - (TimeSource.GetRemainingTime() - startTime);

        // The computed value is used only when frames exceeds the current frame time; otherwise
        // the frame time is written back unchanged.
        if (frames > GetFrameTime())
        {
            SetElapsed(elapsed);
        }
        else
        {
            SetElapsed(GetFrameTime());
        }

        _restartRequested = false;
    }

    public void NotifyItemsChanged(FasterList<bool> items)
    {
        // The difference can be negative: a list of 5 after 8 reports -3.
        int diff = items.Count - _lastItemCount;
        _lastItemCount = items.Count;
        _itemsChangedListeners.Invoke(items, diff);
    }

    public void CompleteCycle()
    {
        IsReady = true;
        _timedActions.Complete();
        _cycleEndListeners.Invoke();
    }

    public bool CheckReady()
    {
        return IsReady;
    }

    public void SetFrameInterval(float interval)
    {
        _frameEvents.SetInterval(interval);
    }

    public void SetTimedInterval(float interval)
    {
        _timedActions.SetInterval(interval);
    }

    void RecalculateElapsed()
    {
        // With total 300 and remaining 120.4, Ceiling gives 121 and elapsed is 179. When remaining
        // is at least the total, elapsed is zero or less and 1 is used instead.
        int elapsed = GetTotalDuration() - (int)Math.Ceiling(TimeSource.GetRemainingTime());

        if (elapsed > 0)
        {
            SetElapsed(elapsed);
        }
        else
        {
            SetElapsed(1f);
        }
    }
}
