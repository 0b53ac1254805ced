using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// The server reply is ignored; success is reported as true once any response arrives.
/// </summary>
internal sealed class ValueSubmitRequest : ServiceRequestBase, IAnswerOnComplete<bool>, IServiceRequest<float>, IRequestHandler, IServiceRequest
{
    public ValueSubmitRequest() : base(gv.ezh(-1602800032), gv.ezh(-1602752295))
    {
    }

    public void Inject(float computePower)
    {
        this.computePower = computePower;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<bool> answer)
    {
        this.mcm = answer;
        return this;
    }

    protected override Message BuildMessage()
    {
        Message message = Message.Create(gv.ezh(-1602752284), new object[0]);
        // Sent as a float, the single argument of the message.
        message.Add(this.computePower);
        return message;
    }

    protected override void __nad6d4872abbf5fbb3945ad31(Message response)
    {
        this.mco = delegate ()
        {
            Svelto.ServiceLayer.IServiceAnswer<bool> serviceAnswer = this.mcm as Svelto.ServiceLayer.IServiceAnswer<bool>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed(true);
            }
        };
    }

    private float computePower;
}
