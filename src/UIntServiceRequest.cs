using Svelto.ServiceLayer;

/// <summary>
/// Sends one uint id with operation 39 and reads a uint back.
/// </summary>
internal sealed class UIntServiceRequest : PhotonCommandRequest<uint>, IIdInjectable, IServiceRequest<uint>, IAnswerOnComplete<uint>, IServiceRequest
{
    private uint id;
    public UIntServiceRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602757859), 0)
    {
    }

    public void Inject(uint A_0)
    {
        this.id = A_0;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> A_0)
    {
        this.answerHandler = A_0;
        return this;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 39;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        System.Collections.Generic.Dictionary<byte, object> dictionary = new System.Collections.Generic.Dictionary<byte, object>();
        // Convert.ToInt32 throws OverflowException for ids above int.MaxValue.
        dictionary[43] = System.Convert.ToInt32(this.id);
        operationRequest.Parameters = dictionary;
        operationRequest.OperationCode = this.GetOperationCode();
        return operationRequest;
    }

    protected override uint ParseResponse(ExitGames.Client.Photon.OperationResponse A_0)
    {
        // The unboxing cast requires a boxed int, and Convert.ToUInt32 throws if the value is
        // negative.
        int num = (int)A_0.Parameters[(byte)43];
        return System.Convert.ToUInt32(num);
    }
}
