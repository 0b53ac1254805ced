using Svelto.ServiceLayer;

/// <summary>
/// A PlayerIO request that answers with one value: ProcessResponse reads it from the reply and
/// hands it to Answer, and the answer's success callback gets it.
/// </summary>
internal abstract class PlayerIOAnswerTask<T> : AAsyncAbstractPlayerIOTask, IAnswerOnComplete<T>
{
    protected PlayerIOAnswerTask(string name, string errorMessage) : base(name, errorMessage)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<T> answer)
    {
        answerHandler = answer;
        return this;
    }

    protected void Answer(T value)
    {
        responseCallback = delegate
        {
            IServiceAnswer<T> answer = answerHandler as IServiceAnswer<T>;
            if (answer != null && answer.succeed != null)
                answer.succeed(value);
        };
    }
}
