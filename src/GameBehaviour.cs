/// <summary>
/// Base of the battle's controllers that the context creates and tells of its start and end.
/// </summary>
internal abstract class GameBehaviour
{
}
