/*
 * Handles the FriendInviteCancelled event by removing the named entry from the shared
 * GameState2.ContentParts list. It then raises a callback with that name and a read-only view of
 * the list.
 */
using System;
using System.Collections.Generic;

internal sealed class FriendInviteCancelledHandler : CallbackBase<NamedItemList>, IDataListener<NamedItemList>, IEventSource, ICallbackTarget
{
    public FriendInviteCancelledHandler()
    {
        
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetEventCode()
    {
        return (int)SocialServiceLayer.Photon.SocialEventCode.FriendInviteCancelled;
    }

    protected override void ProcessEvent(ExitGames.Client.Photon.EventData eventData)
    {
        string text = (string)eventData.Parameters[(byte)1];
        // Find returns only the first match, so with duplicate names just one entry is removed;
        // the callback is raised even when nothing matched.
        ContentPart cap = GameState2.ContentParts.Find((ContentPart e) => e.GetName() == text);
        if (cap != null)
        {
            GameState2.ContentParts.Remove(cap);
        }
        NamedItemList obj = new NamedItemList(text, GameState2.ContentParts.AsReadOnly());
        this.RaiseCallback(obj);
    }

    internal void AddCallback(Action<NamedItemList> callback)
    {
        this.SetCallback(callback);
    }
}
