/// <summary>
/// The player data upload request, as the request factory makes it.
/// </summary>
internal interface IRequestInjectable : Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
