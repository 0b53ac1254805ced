using System.Collections.Generic;

/// <summary>
/// Loads the player's name list from the chat server.
/// </summary>
internal interface NameListRequest : Svelto.ServiceLayer.IAnswerOnComplete<IList<string>>
{
}
