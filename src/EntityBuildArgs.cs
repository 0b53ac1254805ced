/// <summary>
/// A machine that was built (spawned): whose it is.
/// </summary>
internal sealed class EntityBuildArgs
{
    public int playerId;

    public EntityBuildArgs(int playerId)
    {
        this.playerId = playerId;
    }
}
