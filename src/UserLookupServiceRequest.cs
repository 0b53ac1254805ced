using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends operation 9 with the player's name; an unknown player fails with
/// STR_CHAT_REASON_USER_DOES_NOT_EXIST.
/// </summary>
internal sealed class UserLookupServiceRequest : ChatServiceRequest<NameListAnswer>, UserLookupRequest, IServiceRequest<string>
{
    private string _name;

    public UserLookupServiceRequest() : base("Name list", "The name could not be added")
    {
    }

    public void Inject(string name)
    {
        _name = name;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<NameListAnswer> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 9;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return CreateRequest(new Dictionary<byte, object> { { PlayerNameKey, _name } });
    }

    protected override NameListAnswer ParseResponse(OperationResponse response)
    {
        return ReadAnswer(response);
    }
}
