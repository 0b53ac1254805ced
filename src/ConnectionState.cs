/// <summary>
/// Where the platoon stands with matchmaking.
/// </summary>
internal enum ConnectionState
{
    Idle,
    Waiting,
    Ready,
    Searching
}
