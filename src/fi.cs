/// <summary>
/// The remove-friend request, as the request factory makes it.
/// </summary>
internal interface fi : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<ContentPart>>
{
}
