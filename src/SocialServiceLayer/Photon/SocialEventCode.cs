namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// The codes of the friend and platoon events that the social server pushes.
    /// </summary>
    internal enum SocialEventCode
    {
        FriendInviteReceived,
        FriendInviteCancelled,
        FriendInviteDeclined,
        KickedFromPlatoon,
        PlatoonMemberStatusChanged,
        PlatoonMemberLeft
    }
}
