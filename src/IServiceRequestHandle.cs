/// <summary>
/// The weapon shot material index request, as the request factory makes it.
/// </summary>
internal interface IServiceRequestHandle : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
