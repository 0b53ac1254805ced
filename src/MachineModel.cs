/// <summary>
/// The cubes of one machine as they are stored.
/// </summary>
internal sealed class MachineModel
{
}
