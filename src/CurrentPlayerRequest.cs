internal sealed class CurrentPlayerRequest : PhotonCommandRequest<PlatoonState>, Svelto.ServiceLayer.IAnswerOnComplete<PlatoonState>, bbh, Svelto.ServiceLayer.IServiceRequest
{
    private string _platoonId;

    public CurrentPlayerRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602871716), 0)
    {
        // The party id is captured at construction, so the response clears only the party that was
        // current then.
        _platoonId = GameState2.platoonState.idr();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 13;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<PlatoonState> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override PlatoonState ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The party is reset only when idx() is true and the id is unchanged, so a different party
        // joined in the meantime is kept.
        if (GameState2.platoonState.idx() && GameState2.platoonState.idr() == _platoonId)
        {
            GameState2.platoonState = new PlatoonState();
        }
        // Returning a clone means callers cannot alter the shared party state.
        return (PlatoonState)GameState2.platoonState.Clone();
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        // Operation 13 is sent without parameters.
        return new ExitGames.Client.Photon.OperationRequest() { OperationCode = GetOperationCode() };
    }
}
