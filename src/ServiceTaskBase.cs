/// <summary>
/// The request that answers the error report with the service's string.
/// </summary>
internal interface ServiceTaskBase : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
