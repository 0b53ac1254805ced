/// <summary>
/// A platoon member and their status.
/// </summary>
internal sealed class QueueItem
{
    public readonly string name;
    public le gkp;

    public QueueItem(string name, le status)
    {
        this.name = name;
        gkp = status;
    }

    /// <summary>
    /// A member is idle until they join the matchmaking queue.
    /// </summary>
    internal enum le
    {
        Idle,
        InQueue
    }
}
