/// <summary>
/// The request that sends an id and reads one back, as the request factory makes it.
/// </summary>
internal interface IIdInjectable : Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
