using PlayerIOClient;

/// <summary>
/// Asks the server for its startup message and answers with it; an empty error text is no error.
/// </summary>
internal sealed class StartupMessageRequest : PlayerIOAnswerTask<StartupMessage>, IStartupMessageRequest
{
    public StartupMessageRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetStartupMessage");
    }

    protected override void ProcessResponse(Message message)
    {
        Answer(new StartupMessage(message.GetString(0)));
    }
}
