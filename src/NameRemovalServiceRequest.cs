using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends operation 10 with the name to remove.
/// </summary>
internal sealed class NameRemovalServiceRequest : ChatServiceRequest<NameListAnswer>, NameRemovalRequest, IServiceRequest<string>
{
    private string _name;

    public NameRemovalServiceRequest() : base("Name list", "The name could not be removed")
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
        return 10;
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
