/// <summary>
/// Finds the movement state of a target's body by its type and id.
/// </summary>
internal interface IPlayerStateProvider
{
    MovementState GetMovementState(TargetType targetType, int id);
}
