/// <summary>
/// The cubes of fusion towers a shot damaged: the damage is applied here and the report goes to
/// the server.
/// </summary>
internal sealed class mb : HitReportCommand
{
    public mb() : base(TargetType.FusionTower, NetworkEvents.NetworkEvent.FireWeaponAtFusionTower)
    {
    }
}
