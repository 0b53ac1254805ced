/// <summary>
/// The request that selects a player id, as the request factory makes it.
/// </summary>
internal interface IPlayerIdRequest : Svelto.ServiceLayer.IAnswerOnComplete<PlayerIdData>, Svelto.ServiceLayer.IServiceRequest
{
}
