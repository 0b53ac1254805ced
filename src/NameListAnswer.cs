using System.Collections.Generic;

/// <summary>
/// The chat server's answer to a change of the player's name list: whether it was made (sof), the
/// list as it now stands (soh) or else the server's message (sog).
/// </summary>
internal sealed class NameListAnswer
{
    public readonly bool sof;
    public readonly string sog;
    public readonly IList<string> soh;

    public NameListAnswer(bool sof, IList<string> soh, string sog)
    {
        this.sof = sof;
        this.soh = soh;
        this.sog = sog;
    }
}
