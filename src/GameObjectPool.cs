/// <summary>
/// Pool of reusable game objects, shared through the container.
/// </summary>
internal sealed class GameObjectPool
{
}
