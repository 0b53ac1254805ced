using System;
using UnityEngine;

#region Helpers
    /// <summary>
    /// Calls the callback every time the elapsed time reaches the interval, then restarts from zero
    /// and drops any overshoot.
    /// </summary>
    internal sealed class CooldownTimer
    {

        private readonly Action _callback;
        private float _elapsed;
        private float _interval;
        
        public CooldownTimer(Action callback, float interval)
        {
            this._callback = callback;
            _interval = interval;
            _elapsed = 0f;
        }

        public void Tick( float deltaSec )
        {
            // With an interval of zero or less this is false from the start, so the callback never
            // runs.
            if( _elapsed < _interval )
            {
                _elapsed += deltaSec;
                if( _elapsed >= _interval )
                {
                    // count down is over, execute our event
                    _callback();
                    _elapsed = 0f;
                }
            }
        }

    }

#endregion Helpers
