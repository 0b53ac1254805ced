/*
 * Asynchronous PlayerIO request that sends one float and reports success without reading the
 * reply. Inject stores the value, and CreateRequestMessage adds it as the only message argument.
 */
using PlayerIOClient;
using Svelto.ServiceLayer;

internal sealed class ValueSubmitRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<bool>, IServiceRequest<float>, IRequestHandler, IServiceRequest
{
    public ValueSubmitRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602752295))
    {
    }

    public void Inject(float computePower)
    {
        this.computePower = computePower;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<bool> answer)
    {
        this.answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        Message message = Message.Create(StringDecoder.GetString(-1602752284), new object[0]);
        message.Add(this.computePower);
        return message;
    }

    protected override void ProcessResponse(Message response)
    {
        // The reply contents are ignored. Once run, the stored closure calls succeed with true
        // when an answer with a succeed delegate is set, and it sets no done or progress state.
        this.responseCallback = delegate ()
        {
            Svelto.ServiceLayer.IServiceAnswer<bool> serviceAnswer = this.answerHandler as Svelto.ServiceLayer.IServiceAnswer<bool>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed(true);
            }
        };
    }

    private float computePower;
}
