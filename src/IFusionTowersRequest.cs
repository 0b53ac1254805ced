/// <summary>
/// The fusion tower settings request, as the request factory makes it.
/// </summary>
internal interface IFusionTowersRequest : Svelto.ServiceLayer.IAnswerOnComplete<FusionTowersData>, Svelto.ServiceLayer.IServiceRequest
{
}
