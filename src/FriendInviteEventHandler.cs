internal sealed class FriendInviteEventHandler : EventHandlerBase<NamedItemList>, IDataListener<NamedItemList>, bbz, ICallbackTarget
{
    public FriendInviteEventHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialServiceLayer.Photon.SocialEventCode EventCode()
    {
        return SocialServiceLayer.Photon.SocialEventCode.FriendInviteReceived;
    }

    protected override void __nad6d4872abbf5fbb3945ad31(ExitGames.Client.Photon.EventData eventData)
    {
        NamedItemList inviteList;
        // Parameter key 1 holds the sender's name, and the cast throws if the key is missing or
        // not a string.
        string friendName = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[1];
        // A new name is added as InviteReceived. An existing name is not added again; instead it
        // is set to InvitePending and a warning is logged.
        if (!GameState2.igw.Exists(friend => friend.adpg() == friendName))
        {
            GameState2.igw.Add(new ContentPart(friendName, bck.InviteReceived));
        }
        else
        {
            Utility.Console.LogWarning(StringDecoder.GetString(-1602872196));
            System.Linq.Enumerable.First(GameState2.igw, friend => friend.adpg() == friendName).adpk(bck.InvitePending);
        }
        inviteList = new NamedItemList(friendName, GameState2.igw.AsReadOnly());
        // Listeners get the name plus a read-only view of the whole list.
        tjq(inviteList);
    }

    internal void AddInviteListener(System.Action<NamedItemList> listener)
    {
        tjp(listener);
    }
}
