using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server for its startup message and answers with it; an empty error text is no error.
/// </summary>
internal sealed class StartupMessageRequest : AAsyncAbstractPlayerIOTask, IStartupMessageRequest
{
    public StartupMessageRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<StartupMessage> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetStartupMessage");
    }

    protected override void ProcessResponse(Message message)
    {
        StartupMessage startupMessage = new StartupMessage(message.GetString(0));
        responseCallback = delegate
        {
            IServiceAnswer<StartupMessage> answer = answerHandler as IServiceAnswer<StartupMessage>;
            if (answer != null && answer.succeed != null)
                answer.succeed(startupMessage);
        };
    }
}
