using System;
using ExitGames.Client.Photon;

internal sealed class PlatoonMemberStatusEventHandler : CallbackBase<PlatoonState>, IDataListener<PlatoonState>, bqq, ICallbackTarget
{
	public override int GetEventCode()
	{
		return (int)SocialServiceLayer.Photon.SocialEventCode.PlatoonMemberStatusChanged;
	}

	/// <summary>
	/// Parameter 1 holds the user id and parameter 3 holds the status as an int. Listeners get a
	/// clone, so they cannot change the shared platoon state.
	/// </summary>
	protected override void ProcessEvent(EventData eventData)
	{
		string userId = (string)eventData.Parameters[1];
		QueueItem.le memberStatus = (QueueItem.le)(int)eventData.Parameters[3];
		// The update is applied only when the shared state passes idx(). A clone is sent either
		// way.
		if (GameState2.platoonState.idx())
		{
			GameState2.platoonState.ieb(userId, memberStatus);
		}
		RaiseCallback((PlatoonState)GameState2.platoonState.Clone());
	}

	internal void AddListener(Action<PlatoonState> a)
	{
		SetCallback(a);
	}
}
