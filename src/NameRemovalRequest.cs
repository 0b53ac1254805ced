/// <summary>
/// Removes a name from the player's name list on the chat server.
/// </summary>
internal interface NameRemovalRequest : Svelto.ServiceLayer.IAnswerOnComplete<NameListAnswer>
{
}
