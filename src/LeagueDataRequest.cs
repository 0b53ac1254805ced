using PlayerIOClient;

/// <summary>
/// Asks the server for the player's league, stars and whether a league game was played.
/// </summary>
internal sealed class LeagueDataRequest : PlayerIOAnswerTask<LeagueData>
{
    public LeagueDataRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetLeagueData");
    }

    protected override void ProcessResponse(Message message)
    {
        Answer(new LeagueData(message.GetUInt(0), message.GetUInt(1), message.GetBoolean(2)));
    }
}
