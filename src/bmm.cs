/// <summary>
/// The player count request, as the request factory makes it.
/// </summary>
internal interface bmm : Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
