/// <summary>
/// Asks the server to drop one friend, then removes that friend from the cached list in
/// GameState2.ContentParts and returns a read-only view of that list.
/// </summary>
internal sealed class RemoveFriendRequest : PhotonCommandRequest<System.Collections.Generic.IList<ContentPart>>, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<ContentPart>>, fi, Svelto.ServiceLayer.IServiceRequest
{
    private string _friendName;

    public RemoveFriendRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602871692), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 3;
    }

    /// <summary>
    /// Call this before the request is sent, because CreateOperationRequest and MatchesFriend both
    /// read this name.
    /// </summary>
    public void Inject(string friendName)
    {
        _friendName = friendName;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<System.Collections.Generic.IList<ContentPart>> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest;
        operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        System.Collections.Generic.Dictionary<byte, object> dictionary;
        dictionary = new System.Collections.Generic.Dictionary<byte, object>();
        // Parameter key 1 carries the friend name.
        dictionary[1] = _friendName;
        operationRequest.Parameters = dictionary;
        return operationRequest;
    }

    protected override System.Collections.Generic.IList<ContentPart> ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        ContentPart capPlayerDetail;
        // Find returns only the first entry with a matching name, so a duplicate entry would stay.
        // If no entry matches, the error is only logged and the list is left as it is.
        capPlayerDetail = GameState2.ContentParts.Find(MatchesFriend);
        if (capPlayerDetail != null)
        {
            GameState2.ContentParts.Remove(capPlayerDetail);
        }
        else
        {
            Utility.Console.LogError(StringDecoder.GetString(-1602871701));
        }
        // AsReadOnly wraps the live list, so later changes to ContentParts show through it.
        return GameState2.ContentParts.AsReadOnly();
    }

    private bool MatchesFriend(ContentPart friend)
    {
        // This is ordinal string equality, so the match is case-sensitive.
        return friend.GetName() == _friendName;
    }
}
