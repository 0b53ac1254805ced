/// <summary>
/// Creates the service instances (ServiceFactory).
/// </summary>
internal interface IContextProvider : FactoryBase<ServiceInstance>
{
}
