/// <summary>
/// The balance request, as the request factory makes it.
/// </summary>
internal interface IServiceRequestMarker : Svelto.ServiceLayer.IAnswerOnComplete<BalanceAnswer>, Svelto.ServiceLayer.IServiceRequest
{
}
