/// <summary>
/// The league status request for an entity id, as the request factory makes it.
/// </summary>
internal interface IRequestAnswer : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
