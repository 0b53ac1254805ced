/// <summary>
/// The request that submits a value, as the request factory makes it.
/// </summary>
internal interface IRequestHandler : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
