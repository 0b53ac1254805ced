/// <summary>
/// The request for the total research points earned, as the request factory makes it.
/// </summary>
internal interface TotalRpRequest : Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, Svelto.ServiceLayer.IServiceRequest
{
}
