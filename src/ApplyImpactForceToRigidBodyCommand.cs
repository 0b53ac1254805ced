using Svelto.Command;
using UnityEngine;

/// <summary>
/// Pushes a body at once, at a point: the force's direction at the strength given.
/// </summary>
internal sealed class ApplyImpactForceToRigidBodyCommand : ICommand
{
    private readonly Rigidbody _body;
    private readonly Vector3 _force;
    private readonly float _magnitude;
    private readonly Vector3 _position;

    public ApplyImpactForceToRigidBodyCommand(Rigidbody body, Vector3 force, float magnitude, Vector3 position)
    {
        _body = body;
        _force = force;
        _magnitude = magnitude;
        _position = position;
    }

    public void Execute()
    {
        _body.AddForceAtPosition(_force.normalized * _magnitude, _position, ForceMode.Impulse);
    }
}
