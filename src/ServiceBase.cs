/// <summary>
/// Base of the service requests that answer without a server.
/// </summary>
internal abstract class ServiceBase
{
}
