/*
 * Handles the kicked-from-platoon social event by ignoring its payload, replacing the shared
 * GameState2 platoon state with a fresh PlatoonState, and passing the result of its Clone to the
 * callback registered through DispatchKickedEvent.
 */
using SocialServiceLayer.Photon;
using System;

internal sealed class PlatoonKickedEventListener : CallbackBase<PlatoonState>, IDataListener<PlatoonState>, IEventRequest, ICallbackTarget
{
    public PlatoonKickedEventListener()
    {
    }

    public override int GetEventCode()
    {
        return (int)SocialEventCode.KickedFromPlatoon;
    }

    protected override void ProcessEvent(ExitGames.Client.Photon.EventData eventData)
    {
        GameState2.platoonState = new PlatoonState();
        RaiseCallback((PlatoonState)GameState2.platoonState.Clone());
    }

    internal void DispatchKickedEvent(Action<PlatoonState> action)
    {
        SetCallback(action);
    }
}
