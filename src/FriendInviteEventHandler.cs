internal sealed class FriendInviteEventHandler : CallbackBase<NamedItemList>, IDataListener<NamedItemList>, bbz, ICallbackTarget
{
    public FriendInviteEventHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetEventCode()
    {
        return (int)SocialServiceLayer.Photon.SocialEventCode.FriendInviteReceived;
    }

    protected override void ProcessEvent(ExitGames.Client.Photon.EventData eventData)
    {
        NamedItemList inviteList;
        // Parameter key 1 holds the sender's name, and the cast throws if the key is missing or
        // not a string.
        string friendName = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[1];
        // A new name is added as InviteReceived. An existing name is not added again; instead it
        // is set to InvitePending and a warning is logged.
        if (!GameState2.ContentParts.Exists(friend => friend.GetName() == friendName))
        {
            GameState2.ContentParts.Add(new ContentPart(friendName, bck.InviteReceived));
        }
        else
        {
            Utility.Console.LogWarning(StringDecoder.GetString(-1602872196));
            System.Linq.Enumerable.First(GameState2.ContentParts, friend => friend.GetName() == friendName).adpk(bck.InvitePending);
        }
        inviteList = new NamedItemList(friendName, GameState2.ContentParts.AsReadOnly());
        // Listeners get the name plus a read-only view of the whole list.
        RaiseCallback(inviteList);
    }

    internal void AddInviteListener(System.Action<NamedItemList> listener)
    {
        SetCallback(listener);
    }
}
