/// <summary>
/// The bare operation request, as the request factory makes it.
/// </summary>
internal interface fk : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
