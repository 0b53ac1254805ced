/// <summary>
/// What a ServiceFactory creates.
/// </summary>
internal abstract class ServiceInstance
{
}
