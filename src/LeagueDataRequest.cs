using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server for the player's league, stars and whether a league game was played.
/// </summary>
internal sealed class LeagueDataRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<LeagueData>
{
    public LeagueDataRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<LeagueData> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetLeagueData");
    }

    protected override void ProcessResponse(Message message)
    {
        LeagueData data = new LeagueData(message.GetUInt(0), message.GetUInt(1), message.GetBoolean(2));
        responseCallback = delegate
        {
            IServiceAnswer<LeagueData> answer = answerHandler as IServiceAnswer<LeagueData>;
            if (answer != null && answer.succeed != null)
                answer.succeed(data);
        };
    }
}
