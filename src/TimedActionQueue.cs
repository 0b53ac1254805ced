using System;

/// <summary>
/// Actions that fire once the time processed since the last firing reaches the delay; value
/// actions receive that time.
/// </summary>
internal sealed class TimedActionQueue
{
    private Action _actions = () => { };
    private Action<double> _valueActions = (double value) => { };
    private double _time;
    private float _interval = 1f;

    public void AddAction(Action callback)
    {
        _actions += callback;
    }

    public void RemoveAction(Action callback)
    {
        _actions -= callback;
    }

    public void AddValueAction(Action<double> callback)
    {
        _valueActions += callback;
    }

    public void RemoveValueAction(Action<double> callback)
    {
        _valueActions -= callback;
    }

    public void SetInterval(float interval)
    {
        _interval = interval;
    }

    public void Process(int delay)
    {
        _time += _interval;
        if (_time >= delay)
        {
            Complete();
        }
    }

    public void Reset()
    {
        _time = 0d;
    }

    public void Complete()
    {
        double time = _time;
        _time = 0d;
        _actions();
        _valueActions(time);
    }
}
