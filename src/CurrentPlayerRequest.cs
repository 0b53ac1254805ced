internal sealed class CurrentPlayerRequest : bth<PlatoonState>, Svelto.ServiceLayer.IAnswerOnComplete<PlatoonState>, bbh, Svelto.ServiceLayer.IServiceRequest
{
    private string _platoonId;

    public CurrentPlayerRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602871716), 0)
    {
        // The party id is captured at construction, so the response clears only the party that was
        // current then.
        _platoonId = GameState2.igy.idr();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte __n63b1453dcfa783d14cecaf25()
    {
        return 13;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<PlatoonState> answer)
    {
        ize = answer;
        return this;
    }

    protected override PlatoonState ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The party is reset only when idx() is true and the id is unchanged, so a different party
        // joined in the meantime is kept.
        if (GameState2.igy.idx() && GameState2.igy.idr() == _platoonId)
        {
            GameState2.igy = new PlatoonState();
        }
        // Returning a clone means callers cannot alter the shared party state.
        return (PlatoonState)GameState2.igy.Clone();
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        // Operation 13 is sent without parameters.
        return new ExitGames.Client.Photon.OperationRequest() { OperationCode = __n63b1453dcfa783d14cecaf25() };
    }
}
