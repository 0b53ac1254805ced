using Svelto.Command;

/// <summary>
/// Teleports the player's machine back to its start.
/// </summary>
internal interface ITeleportRequest : ICommand
{
}
