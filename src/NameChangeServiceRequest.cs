using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// A change to the name list: the operation carries one player's name and is answered with the
/// new list or the server's message.
/// </summary>
internal abstract class NameChangeServiceRequest : ChatServiceRequest<NameListAnswer>, IServiceRequest<string>
{
    private string _name;

    protected NameChangeServiceRequest(string errorBody) : base("Name list", errorBody)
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

    protected override OperationRequest CreateOperationRequest()
    {
        return CreateRequest(new Dictionary<byte, object> { { PlayerNameKey, _name } });
    }

    protected override NameListAnswer ParseResponse(OperationResponse response)
    {
        return ReadAnswer(response);
    }
}
