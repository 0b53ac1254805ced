/*
 * A service task that answers at once with a copy of a shared string dictionary, then marks itself
 * done and raises its completion callbacks with true.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class DictionaryFetchTask : IAnswerOnComplete<Dictionary<string, string>>, IFetchRequest, IServiceRequest, IAbstractTask, ITask
{
    private IServiceAnswer<Dictionary<string, string>> answer;

    private event Action<bool> onComplete;

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public IAbstractTask OnComplete(Action<bool> action)
    {
        onComplete += action;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<string, string>> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    public void Execute()
    {
        if (Constants.ywb == null)
        {
            // The shared dictionary is created lazily, so the answer gets an empty dictionary
            // rather than null.
            Constants.ywb = new Dictionary<string, string>();
        }
        if (answer.succeed != null)
        {
            // Passes a new dictionary, so changes by the receiver do not reach the shared one.
            answer.succeed(new Dictionary<string, string>(Constants.ywb));
        }
        isDone = true;
        progress = 1f;
        if (onComplete != null)
        {
            onComplete(true);
        }
    }
}
