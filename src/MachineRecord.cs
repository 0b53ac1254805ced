/// <summary>
/// The record of a machine loaded into the game.
/// </summary>
internal sealed class MachineRecord
{
}
