/// <summary>
/// Sends operation code 37 with no parameters, and the answer carries no payload.
/// </summary>
internal sealed class BareOperationRequest : ServerCallRequest, fk, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
    public BareOperationRequest() : base(StringDecoder.GetString(-1602755725), StringDecoder.GetString(-1602755712), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 37;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest;
        // The parameter dictionary is empty rather than null, so Parameters is always present.
        operationRequest = new ExitGames.Client.Photon.OperationRequest()
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
        return operationRequest;
    }
}
