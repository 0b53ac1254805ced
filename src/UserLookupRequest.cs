/// <summary>
/// Looks a player up by name on the chat server and adds the name to the player's name list.
/// </summary>
internal interface UserLookupRequest : Svelto.ServiceLayer.IAnswerOnComplete<NameListAnswer>
{
}
