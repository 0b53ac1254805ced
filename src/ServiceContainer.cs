/// <summary>
/// The context that ServiceFactory hands each service instance it creates.
/// </summary>
internal sealed class ServiceContainer
{
}
