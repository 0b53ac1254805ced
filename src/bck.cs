/// <summary>
/// Where a friend list entry stands.
/// </summary>
internal enum bck
{
    InviteReceived,
    InvitePending
}
