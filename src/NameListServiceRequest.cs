using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends operation 8 with no parameters; the answer is the list of names.
/// </summary>
internal sealed class NameListServiceRequest : ChatServiceRequest<IList<string>>, NameListRequest
{
    public NameListServiceRequest() : base("Name list", "The name list could not be loaded")
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IList<string>> answer)
    {
        // Each call replaces the handler; returning this lets calls chain.
        answerHandler = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 8;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return CreateRequest(new Dictionary<byte, object>());
    }

    protected override IList<string> ParseResponse(OperationResponse response)
    {
        return ReadNames(response);
    }
}
