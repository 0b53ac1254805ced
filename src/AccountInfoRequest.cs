using System;
using PlayerIOClient;

/// <summary>
/// Fetches the account display options and passes them to the answer handler set through SetAnswer.
/// </summary>
internal sealed class AccountInfoRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<DisplayOptions>, IAccountInfoRequest, Svelto.ServiceLayer.IServiceRequest
{
    public AccountInfoRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602752068))
    {
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<DisplayOptions> A_0)
    {
        this.answerHandler = A_0;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create(StringDecoder.GetString(-1602752037), new object[0]);
    }

    /// <summary>
    /// The fields are read by position, so indices 0-7 must match the order the server writes them
    /// in.
    /// </summary>
    protected override void ProcessResponse(Message A_0)
    {
        var invoker = new AccountInfoRequest.AnswerInvoker();
        invoker.owner = this;
        invoker.answer = new DisplayOptions();
        invoker.answer.isEnabled = A_0.GetBoolean(0u);
        invoker.answer.isLocked = A_0.GetBoolean(1u);
        invoker.answer.title = A_0.GetString(2u);
        invoker.answer.description = A_0.GetString(3u);
        invoker.answer.isVisible = A_0.GetBoolean(4u);
        invoker.answer.isHighlighted = A_0.GetBoolean(5u);
        invoker.answer.isSelected = A_0.GetBoolean(6u);
        invoker.answer.isFavorite = A_0.GetBoolean(7u);
        // The answer is not delivered here. It is stored as responseCallback, and the base class
        // invokes it later.
        this.responseCallback = new Action(invoker.InvokeAnswer);
    }
    private sealed class AnswerInvoker
    {
        internal DisplayOptions answer;
        internal AccountInfoRequest owner;
        public AnswerInvoker()
        {
        }

        /// <summary>
        /// Does nothing when no handler or no success callback is set.
        /// </summary>
        internal void InvokeAnswer()
        {
            Svelto.ServiceLayer.IServiceAnswer<DisplayOptions> serviceAnswer = this.owner.answerHandler as Svelto.ServiceLayer.IServiceAnswer<DisplayOptions>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed.Invoke(this.answer);
            }
        }

    }
}
