using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Makes the service request class registered for each request type; a request made with a
/// dependency gets it injected before it is handed out.
/// </summary>
internal abstract class ServiceRequestFactory : IServiceRequestFactory
{
    private readonly Dictionary<Type, Func<object>> _relations = new Dictionary<Type, Func<object>>();

    public void AddRelation<TRequest, TService>() where TService : class, TRequest, new()
    {
        _relations[typeof(TRequest)] = () => new TService();
    }

    /// <summary>
    /// For a service request that is made with a TDependency.
    /// </summary>
    public void AddRelation<TRequest, TService, TDependency>() where TService : class, TRequest, new()
    {
        _relations[typeof(TRequest)] = () => new TService();
    }

    public TRequest Create<TRequest>() where TRequest : class
    {
        Func<object> create;
        if (!_relations.TryGetValue(typeof(TRequest), out create))
        {
            throw new InvalidOperationException("No service request is registered for " + typeof(TRequest).Name);
        }
        return (TRequest)create();
    }

    public TRequest Create<TRequest, TDependency>(TDependency dependency) where TRequest : class
    {
        TRequest request = Create<TRequest>();
        ((IServiceRequest<TDependency>)request).Inject(dependency);
        return request;
    }
}
