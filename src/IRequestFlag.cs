/// <summary>
/// The rank data request, as the request factory makes it.
/// </summary>
internal interface IRequestFlag : Svelto.ServiceLayer.IAnswerOnComplete<PlayerRankData>, Svelto.ServiceLayer.IServiceRequest
{
}
