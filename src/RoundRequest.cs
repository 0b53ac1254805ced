using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the lobby server for the battle's round info (operation 50): the answer's parameters 0 to
/// 3 are the Quad's four values, the current round (zero-based) first and the round count third.
/// The answer is kept and given again to later requests until __n099bd89f99c2982e44aecdf5 drops
/// it, for a new battle.
/// </summary>
internal sealed class RoundRequest : PhotonCommandRequest<Quad>, IAnswerOnComplete<Quad>, IServiceRequest
{
    private static Quad _cached;

    public RoundRequest()
        : base(StringDecoder.GetString(-1602748940), StringDecoder.GetString(-1602748897), 0)
    {
    }

    public void __n099bd89f99c2982e44aecdf5()
    {
        _cached = null;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Quad> answer)
    {
        answerHandler = answer;
        return this;
    }

    public override void Execute()
    {
        IServiceAnswer<Quad> answer = answerHandler as IServiceAnswer<Quad>;
        if (_cached != null && answer != null && answer.succeed != null)
        {
            answer.succeed((Quad)_cached.Clone());
            return;
        }
        base.Execute();
    }

    protected override byte GetOperationCode()
    {
        return 50;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override Quad ParseResponse(OperationResponse response)
    {
        _cached = new Quad((int)response.Parameters[0], (int)response.Parameters[1], (int)response.Parameters[2], (int)response.Parameters[3]);
        return (Quad)_cached.Clone();
    }
}
