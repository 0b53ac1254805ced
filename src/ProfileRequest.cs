using PlayerIOClient;

/// <summary>
/// Asks the server for the player's profile and answers with it.
/// </summary>
internal sealed class ProfileRequest : PlayerIOAnswerTask<ProfileResponse>
{
    public ProfileRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetProfile");
    }

    protected override void ProcessResponse(Message message)
    {
        Answer(new ProfileResponse(message.GetString(0)));
    }
}
