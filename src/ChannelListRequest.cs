/// <summary>
/// Sends Photon operation 5 with the injected name under key 1. When the response arrives, it
/// removes the matching entry from the shared GameState2.ContentParts list. Inject must run before
/// the request is built, because both CreateOperationRequest and MatchesName read _message.
/// </summary>
internal sealed class ChannelListRequest : PhotonCommandRequest<System.Collections.Generic.IList<ContentPart>>, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<ContentPart>>, IChannelListRequest, Svelto.ServiceLayer.IServiceRequest
{
    string _message;

    public ChannelListRequest()
        : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602872315), 0)
    { }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 5;
    }

    public void Inject(string id)
    {
        _message = id;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<System.Collections.Generic.IList<ContentPart>> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        System.Collections.Generic.Dictionary<byte, object> world = new System.Collections.Generic.Dictionary<byte, object>();
        world[1] = _message;
        operationRequest.Parameters = world;
        return operationRequest;
    }

    /// <summary>
    /// The response contents are never read. Find returns only the first part whose GetName equals
    /// _message, so if two parts are named "a", only the first is removed.
    /// </summary>
    protected override System.Collections.Generic.IList<ContentPart> ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        ContentPart contentPart = GameState2.ContentParts.Find(new System.Predicate<ContentPart>(MatchesName));
        if (contentPart != null)
        {
            GameState2.ContentParts.Remove(contentPart);
        }
        // The caller gets a read-only view over the shared list rather than a separate list.
        return GameState2.ContentParts.AsReadOnly();
    }

    bool MatchesName(ContentPart contentPart)
    {
        return contentPart.GetName() == _message;
    }
}
