/*
 * Creates TaskQueueBridge service instances, each given the ServiceContainer injected into
 * ServiceContext; before injection that container is null.
 */
using Svelto.IoC;

sealed class ServiceFactory : FactoryBase<ServiceInstance>, IContextProvider {
    ServiceContainer container;
    public ServiceFactory() { }
    ServiceInstance FactoryBase<ServiceInstance>.Create() {
        return new TaskQueueBridge(this.ServiceContext);
    }

    [Inject]
    internal ServiceContainer ServiceContext {
        private get { return this.container; }
        set { this.container = value; }
    }
}
