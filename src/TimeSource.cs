/// <summary>
/// The clock that engines are given through the container.
/// </summary>
internal sealed class TimeSource
{
}
