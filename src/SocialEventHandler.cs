using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Handles the platoon member left event by updating the shared platoon state and notifying
/// listeners.
/// </summary>
sealed class SocialEventHandler : EventHandlerBase<PlatoonState>, IDataListener<PlatoonState>, IPlatoonEventSource, ICallbackTarget
{
    public SocialEventHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.PlatoonMemberLeft;
    }

    protected override void __nad6d4872abbf5fbb3945ad31(EventData eventData)
    {
        // Parameter 1 of the event must hold the member's name as a string, or the cast throws.
        string memberName = (string)eventData.Parameters[1];
        GameState2.igy.iea(memberName);
        // Listeners get a clone, so any changes they make do not reach the shared state.
        tjq((PlatoonState)GameState2.igy.Clone());
    }

    internal void Subscribe(Action<PlatoonState> callback)
    {
        tjp(callback);
    }
}
