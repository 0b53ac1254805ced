using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Removes a friend who declined an invite and notifies listeners with that player id and the
/// updated list.
/// </summary>
internal sealed class FriendInviteDeclinedListener : CallbackBase<NamedItemList>, IDataListener<NamedItemList>, ISocialEventListener, ICallbackTarget
{
	public FriendInviteDeclinedListener()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetEventCode()
	{
		return (int)SocialEventCode.FriendInviteDeclined;
	}

	protected override void ProcessEvent(EventData eventData)
	{
		Dictionary<byte, object> parameters = (Dictionary<byte, object>)eventData.Parameters;
		// Parameter key 1 carries the declining player's name.
		string playerId = (string)parameters[(byte)1];
		ContentPart friend = GameState2.ContentParts.Find(delegate (ContentPart part) { return part.GetName() == playerId; });

		if (friend != null)
		{
			GameState2.ContentParts.Remove(friend);
		}

		// The list is passed as a read-only view, not a copy.
		NamedItemList friendList = new NamedItemList(playerId, GameState2.ContentParts.AsReadOnly());
		RaiseCallback(friendList);
	}

	internal void RegisterCallback(Action<NamedItemList> callback)
	{
		SetCallback(callback);
	}
}
