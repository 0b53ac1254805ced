/*
 * Asks a PlayerIO service for one unsigned value and passes it to a registered answer. The base
 * task sends the message built by CreateRequestMessage. ProcessResponse wraps the reply in an
 * AnswerDispatcher and stores InvokeSucceeded as the response callback. That callback hands the
 * reply's first value, read as a uint, to the answer's succeed delegate. If no answer was set,
 * nothing is reported.
 */
#pragma warning disable 0162

using PlayerIOClient;

internal sealed class PlayerCountRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<uint>, bmm, Svelto.ServiceLayer.IServiceRequest
{
    public PlayerCountRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602754378))
    {
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<uint> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create(StringDecoder.GetString(-1602754390));
    }

    protected override void ProcessResponse(Message message)
    {
        PlayerCountRequest.AnswerDispatcher dispatcher = new PlayerCountRequest.AnswerDispatcher();
        dispatcher.message = message;
        dispatcher.request = this;
        responseCallback = dispatcher.InvokeSucceeded;
    }

    private sealed class AnswerDispatcher
    {
        public AnswerDispatcher()
        {
        }

        internal void InvokeSucceeded()
        {
            Svelto.ServiceLayer.IServiceAnswer<uint> answer = request.answerHandler as Svelto.ServiceLayer.IServiceAnswer<uint>;
            if(answer != null && answer.succeed != null)
            {
                answer.succeed(message.GetUInt(0u));
            }
        }

        internal Message message;

        internal PlayerCountRequest request;
    }
}
