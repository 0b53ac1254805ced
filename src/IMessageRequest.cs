/// <summary>
/// The timed status request, as the request factory makes it.
/// </summary>
internal interface IMessageRequest : Svelto.ServiceLayer.IAnswerOnComplete<StatusFlags>, Svelto.ServiceLayer.IServiceRequest
{
}
