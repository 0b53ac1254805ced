using System;
using ExitGames.Client.Photon;

internal sealed class PlatoonMemberStatusEventHandler : EventHandlerBase<PlatoonState>, IDataListener<PlatoonState>, bqq, ICallbackTarget
{
	public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
	{
		return SocialServiceLayer.Photon.SocialEventCode.PlatoonMemberStatusChanged;
	}

	/// <summary>
	/// Parameter 1 holds the user id and parameter 3 holds the status as an int. Listeners get a
	/// clone, so they cannot change the shared platoon state.
	/// </summary>
	protected override void __nad6d4872abbf5fbb3945ad31(EventData eventData)
	{
		string userId = (string)eventData.Parameters[1];
		QueueItem.le memberStatus = (QueueItem.le)(int)eventData.Parameters[3];
		// The update is applied only when the shared state passes idx(). A clone is sent either
		// way.
		if (GameState2.igy.idx())
		{
			GameState2.igy.ieb(userId, memberStatus);
		}
		tjq((PlatoonState)GameState2.igy.Clone());
	}

	internal void AddListener(Action<PlatoonState> a)
	{
		tjp(a);
	}
}
