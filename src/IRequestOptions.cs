/// <summary>
/// The session validation request, as the request factory makes it.
/// </summary>
internal interface IRequestOptions : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
