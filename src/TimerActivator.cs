/*
 * Shows a GameTimer once, the first time the state service raises elk while
 * ModeGate.lzj(GameFlags.abpb()) is false. It also forwards every tick time from the
 * CountdownTimer to that timer. Both subscriptions are made on injection, and the timer itself
 * arrives separately through SetGameTimer.
 */
using Svelto.Context;

sealed class TimerActivator : Svelto.IoC.IInjectionListener
{
    public TimerActivator()
    {
    }

    void Svelto.IoC.IInjectionListener.OnDependenciesInjected()
    {
        // Uses the backing fields directly, which injection has filled by the time this runs.
        this._events.elk += this.ActivateTimer;
        this._broadcaster.AddTickHandler(this.OnTimeChanged);
    }

    [Svelto.IoC.Inject]
    internal IStateService Events
    {
        private get
        {
            return this._events;
        }
        set
        {
            this._events = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CountdownTimer Broadcaster
    {
        private get
        {
            return this._broadcaster;
        }
        set
        {
            this._broadcaster = value;
        }
    }

    public void SetGameTimer(GameTimer gt)
    {
        this._gameTimer = gt;
    }

    private void ActivateTimer()
    {
        if (!ModeGate.lzj(GameFlags.abpb()) && !this._activated)
        {
            // A timer not set yet, or destroyed (equal to null in Unity), is skipped and not
            // marked as activated.
            if (this._gameTimer != null)
            {
                this._gameTimer.gameObject.SetActive(true);
                this._activated = true;
            }
        }
    }

    /// <summary>
    /// Ticks that arrive before SetGameTimer, or after the timer is destroyed, are dropped.
    /// </summary>
    public void OnTimeChanged(float time)
    {
        if (this._gameTimer != null)
        {
            this._gameTimer.SetTime(time);
        }
    }

    private GameTimer _gameTimer;
    private bool _activated;
    private IStateService _events;
    private CountdownTimer _broadcaster;
}
