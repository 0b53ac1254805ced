using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server for the player's profile and answers with it.
/// </summary>
internal sealed class ProfileRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<ProfileResponse>
{
    public ProfileRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ProfileResponse> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetProfile");
    }

    protected override void ProcessResponse(Message message)
    {
        ProfileResponse profile = new ProfileResponse(message.GetString(0));
        responseCallback = delegate
        {
            IServiceAnswer<ProfileResponse> answer = answerHandler as IServiceAnswer<ProfileResponse>;
            if (answer != null && answer.succeed != null)
                answer.succeed(profile);
        };
    }
}
