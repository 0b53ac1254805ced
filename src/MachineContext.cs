/// <summary>
/// What is known of a player's machine; kkg holds its facts.
/// </summary>
internal struct MachineContext
{
    public MachineInfo kkg;
}
