/*
 * Handles the platoon-member-left event. It passes the member name to iea on the shared
 * GameState2.platoonState, then passes the result of Clone, not the shared object, to the callback
 * set by Subscribe.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class SocialEventHandler : CallbackBase<PlatoonState>, IDataListener<PlatoonState>, IPlatoonEventSource, ICallbackTarget
{
    public SocialEventHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetEventCode()
    {
        return (int)SocialEventCode.PlatoonMemberLeft;
    }

    protected override void ProcessEvent(EventData eventData)
    {
        // Parameter key 1 must hold a string, or the cast throws InvalidCastException.
        string memberName = (string)eventData.Parameters[1];
        GameState2.platoonState.iea(memberName);
        RaiseCallback((PlatoonState)GameState2.platoonState.Clone());
    }

    internal void Subscribe(Action<PlatoonState> callback)
    {
        SetCallback(callback);
    }
}
