using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Keeps a machine that is not the local player's on the ground: its body never sinks below the
/// arena's ground height.
/// </summary>
internal sealed class GroundContactSetup : MachineTracker
{
    private Rigidbody _body;
    private float _groundHeight;

    public void Inject(Rigidbody body, float groundHeight, ITicker ticker)
    {
        _body = body;
        _groundHeight = groundHeight;
        Follow(body.gameObject, ticker);
    }

    protected override void Track(float deltaSec)
    {
        Vector3 position = _body.position;
        if (position.y < _groundHeight)
            _body.position = new Vector3(position.x, _groundHeight, position.z);
    }
}
