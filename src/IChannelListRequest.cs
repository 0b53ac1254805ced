/// <summary>
/// The request that removes a friend list entry by name (operation 5), as the request factory makes it.
/// </summary>
internal interface IChannelListRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<ContentPart>>
{
}
