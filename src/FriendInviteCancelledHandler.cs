using System;
using System.Collections.Generic;

internal sealed class FriendInviteCancelledHandler : EventHandlerBase<NamedItemList>, IDataListener<NamedItemList>, IEventSource, ICallbackTarget
{
    public FriendInviteCancelledHandler()
    {
        
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
    {
        return SocialServiceLayer.Photon.SocialEventCode.FriendInviteCancelled;
    }

    /// <summary>
    /// Parameter 1 holds the name of the invite being cancelled.
    /// </summary>
    protected override void __nad6d4872abbf5fbb3945ad31(ExitGames.Client.Photon.EventData eventData)
    {
        string text = (string)eventData.Parameters[(byte)1];
        // Find returns only the first match, so a duplicate name leaves later entries in the list.
        ContentPart cap = GameState2.igw.Find((ContentPart e) => e.adpg() == text);
        if (cap != null)
        {
            GameState2.igw.Remove(cap);
        }
        // The event still fires when nothing was removed, carrying the name and the current list.
        NamedItemList obj = new NamedItemList(text, GameState2.igw.AsReadOnly());
        this.tjq(obj);
    }

    internal void AddCallback(Action<NamedItemList> callback)
    {
        this.tjp(callback);
    }
}
