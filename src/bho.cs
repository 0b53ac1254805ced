/// <summary>
/// The battle service as ValueStatusNotifier holds it; none of its members are used yet.
/// </summary>
internal sealed class bho
{
}
