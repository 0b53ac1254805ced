/// <summary>
/// Tells the server where a shot that damaged nothing ended, so the other players' clients replay
/// its effect there.
/// </summary>
internal sealed class MissCommand : SendEventCommand<FireCommandData>
{
    public MissCommand() : base(NetworkEvents.NetworkEvent.FireWeapon)
    {
    }
}
