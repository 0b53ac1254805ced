// Stand-in for Svelto.ServiceLayer (outside framework): service requests, the answers they call
// back with, the failure they report and the factory that makes requests by their interface.
using System;

namespace Svelto.ServiceLayer
{
    public interface IServiceRequest
    {
        void Execute();
    }

    /// <summary>A request that takes one dependency before it runs.</summary>
    public interface IServiceRequest<in TDependency> : IServiceRequest
    {
        void Inject(TDependency dependency);
    }

    public interface IAnswerOnComplete
    {
        IServiceRequest SetAnswer(IServiceAnswer answer);
    }

    public interface IAnswerOnComplete<TAnswer>
    {
        IServiceRequest SetAnswer(IServiceAnswer<TAnswer> answer);
    }

    public interface IServiceAnswer
    {
        Action<ServiceBehaviour> failed { get; }
    }

    public interface IServiceAnswer<TAnswer> : IServiceAnswer
    {
        Action<TAnswer> succeed { get; }
    }

    public sealed class ServiceAnswer<TAnswer> : IServiceAnswer<TAnswer>
    {
        public ServiceAnswer(Action<TAnswer> succeed, Action<ServiceBehaviour> failed = null)
        {
            this.succeed = succeed;
            this.failed = failed;
        }

        public Action<TAnswer> succeed { get; private set; }
        public Action<ServiceBehaviour> failed { get; private set; }
    }

    /// <summary>What a failed request reports: the error dialog's title and body, and the cause.</summary>
    public class ServiceBehaviour
    {
        public readonly string errorTitle;
        public readonly string errorBody;
        public Exception exceptionThrown;

        public ServiceBehaviour(string errorTitle, string errorBody)
        {
            this.errorTitle = errorTitle;
            this.errorBody = errorBody;
        }

        public ServiceBehaviour(string errorTitle, string errorBody, int errorCode) : this(errorTitle, errorBody) { }

        public ServiceBehaviour(string errorTitle, string errorBody, string errorKey, int errorCode) : this(errorTitle, errorBody) { }
    }

    public interface IServiceRequestFactory
    {
        TRequest Create<TRequest>() where TRequest : class;
        TRequest Create<TRequest, TDependency>(TDependency dependency) where TRequest : class;
    }
}
