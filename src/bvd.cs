/// <summary>
/// A loaded platoon and the platoon invites still open.
/// </summary>
internal struct bvd
{
    public readonly PlatoonState platoon;

    public readonly string[] openInvites;

    public bvd(PlatoonState platoon, string[] openInvites)
    {
        this.platoon = platoon;
        this.openInvites = openInvites;
    }
}
