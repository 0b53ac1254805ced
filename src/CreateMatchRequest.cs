using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server to create a match with three options and answers whether it was created.
/// </summary>
internal sealed class CreateMatchRequest : PlayerIOAnswerTask<bool>, IServiceRequest<CreateMatchParameters>
{
    private CreateMatchParameters _parameters;

    public CreateMatchRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    public void Inject(CreateMatchParameters parameters)
    {
        _parameters = parameters;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("CreateMatch", _parameters.firstOption, _parameters.secondOption, _parameters.thirdOption);
    }

    protected override void ProcessResponse(Message message)
    {
        Answer(message.GetBoolean(0));
    }
}
