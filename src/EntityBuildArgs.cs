/// <summary>
/// A machine that was built (spawned): whose it is, the machine itself, and pol, set when the
/// machine's weapons only need their owner and the machine is not configured again.
/// </summary>
internal sealed class EntityBuildArgs
{
    public int playerId;
    public MachineContext machineInfo;
    public bool pol;

    public EntityBuildArgs(int playerId, MachineContext machineInfo, bool pol)
    {
        this.playerId = playerId;
        this.machineInfo = machineInfo;
        this.pol = pol;
    }
}
