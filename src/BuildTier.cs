/// <summary>
/// What an award is for; one byte on the wire.
/// </summary>
internal enum BuildTier
{
    DeathProcessor,
    FallDamage,
    Shark
}
