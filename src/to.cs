/// <summary>
/// The cubes of players' machines a shot damaged: the damage is applied here and the report goes
/// to the server.
/// </summary>
internal sealed class to : HitReportCommand
{
    public to() : base(TargetType.Player, NetworkEvents.NetworkEvent.FireWeaponAtPlayer)
    {
    }
}
