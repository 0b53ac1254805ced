using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// A helper that follows one spawned machine on the ticker, and leaves the ticker once the
/// machine is destroyed.
/// </summary>
internal abstract class MachineTracker : ITickable
{
    private GameObject _machine;
    private ITicker _ticker;

    protected void Follow(GameObject machine, ITicker ticker)
    {
        _machine = machine;
        _ticker = ticker;
        ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        if (_machine == null)
        {
            _ticker.Remove(this);
            return;
        }
        Track(deltaSec);
    }

    protected virtual void Track(float deltaSec)
    {
    }
}
