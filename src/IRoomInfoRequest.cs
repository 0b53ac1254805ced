/// <summary>
/// The room info request, as the request factory makes it.
/// </summary>
internal interface IRoomInfoRequest : Svelto.ServiceLayer.IAnswerOnComplete<RoomInfo>, Svelto.ServiceLayer.IServiceRequest
{
}
