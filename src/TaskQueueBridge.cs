/// <summary>
/// The service instance that ServiceFactory creates, bound to the factory's container.
/// </summary>
internal sealed class TaskQueueBridge : ServiceInstance
{
    private readonly ServiceContainer _container;

    public TaskQueueBridge(ServiceContainer container)
    {
        _container = container;
    }
}
