/// <summary>
/// The cubes of one spawned machine that is not the one the shared CubeEventBus holds: an
/// opponent's, an AI's, a team base's or a fusion tower's own registry.
/// </summary>
internal sealed class CubeRegistry : CubeEventBus
{
}
