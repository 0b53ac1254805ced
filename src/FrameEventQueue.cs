using System;

/// <summary>
/// Callbacks run each time the frame clock advances by its interval. Frame ticks and steps are
/// one-shot: nothing removes them, so they run once on the next advance.
/// </summary>
internal sealed class FrameEventQueue
{
    private Action _frameActions = () => { };
    private Action _frameEnds = () => { };
    private Action<int> _frameTicks;
    private Action<int> _frameSteps;
    private float _elapsed;
    private float _interval = 1f;

    public void AddFrameAction(Action callback)
    {
        _frameActions += callback;
    }

    public void RemoveFrameAction(Action callback)
    {
        _frameActions -= callback;
    }

    public void AddFrameTick(Action<int> callback)
    {
        _frameTicks += callback;
    }

    public void AddFrameEnd(Action callback)
    {
        _frameEnds += callback;
    }

    public void RemoveFrameEnd(Action callback)
    {
        _frameEnds -= callback;
    }

    public void AddFrameStep(Action<int> callback)
    {
        _frameSteps += callback;
    }

    public void SetElapsed(float elapsed)
    {
        _elapsed = elapsed;
    }

    public void SetInterval(float interval)
    {
        _interval = interval;
    }

    public int GetFrameTime()
    {
        // Truncates: with interval 0.5 from 0, advances give frame times 0, 1, 1, 2.
        return (int)_elapsed;
    }

    public void Advance()
    {
        _elapsed += _interval;
        int frameTime = GetFrameTime();
        // Order each advance: frame actions, ticks, steps, then frame ends.
        _frameActions();
        // Taken and cleared before running, so a tick or step added from a callback waits for the
        // next advance instead of running now.
        Action<int> ticks = _frameTicks;
        Action<int> steps = _frameSteps;
        _frameTicks = null;
        _frameSteps = null;
        if (ticks != null)
        {
            ticks(frameTime);
        }
        if (steps != null)
        {
            steps(frameTime);
        }
        _frameEnds();
    }
}
