/// <summary>
/// The status query request for a module id, as the request factory makes it.
/// </summary>
internal interface IAnswerProvider : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
