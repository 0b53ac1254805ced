/*
 * A PlayerIO task that sends a message with no arguments and reads the reply into StatusFlags.
 * ProcessResponse does not answer right away: it stores a responseCallback that passes the result
 * to the succeed handler of the answer given to SetAnswer.
 */
using PlayerIOClient;
using Svelto.ServiceLayer;

internal sealed class RetrieveStatusRequest : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<StatusFlags>, IMessageRequest, IServiceRequest
{
    public RetrieveStatusRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602752174))
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<StatusFlags> answer)
    {
        this.answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        Message message = Message.Create(StringDecoder.GetString(-1602752142), new object[0]);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        // num++ yields indices 0, 1 and 2 in order, so the reply must hold a bool, an int and a
        // bool in that order.
        uint num = 0;

        bool isActive = message.GetBoolean(num++);
        int expiresIn = message.GetInt(num++);
        bool wasJustActivated = message.GetBoolean(num++);

        // Example: a reply of true, 3600, false becomes active, expiring in 3600, and not just
        // activated.
        StatusFlags result = new StatusFlags(isActive, expiresIn, wasJustActivated);

        responseCallback = delegate ()
        {
            IServiceAnswer<StatusFlags> completedAnswer = answerHandler as IServiceAnswer<StatusFlags>;
            // With no answer set, or an answer without a succeed handler, the result is dropped.
            if (completedAnswer != null && completedAnswer.succeed != null)
            {
                completedAnswer.succeed(result);
            }
        };
    }
}
