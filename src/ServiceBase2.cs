/// <summary>
/// Base of the callback holders.
/// </summary>
internal abstract class ServiceBase2
{
}
