/*
 * Asynchronous PlayerIO request that sends a module ID and receives a boolean. Inject must set the
 * ID before the message is built. ProcessResponse reads the reply but only stores a closure in
 * responseCallback, and the state changes and notifications happen when that closure runs. isDone
 * and progress stay false and 0 until then.
 */
using System;
using PlayerIOClient;
using Svelto.ServiceLayer;

internal sealed class StatusQueryRequest : AAsyncAbstractPlayerIOTask, IServiceRequest<uint>, IAnswerOnComplete<bool>, IAnswerProvider, IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress(float value)
    {
        this.progressValue = value;
    }

    public StatusQueryRequest() : base(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389))
    {
    }

    public void Inject(uint payloadModuleID)
    {
        this.moduleId = payloadModuleID;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private void AddCompleteListener(Action<bool> value)
    {
        this.onCompleteCallback = (Action<bool>)Delegate.Combine(this.onCompleteCallback, value);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private void RemoveCompleteListener(Action<bool> value)
    {
        this.onCompleteCallback = (Action<bool>)Delegate.Remove(this.onCompleteCallback, value);
    }

    public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> onComplete)
    {
        // Combining rather than assigning lets several OnComplete calls add handlers, and each
        // call returns this so calls can be chained.
        this.onCompleteCallback = (Action<bool>)Delegate.Combine(this.onCompleteCallback, onComplete);
        return this;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<bool> answer)
    {
        this.answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        Message message = Message.Create(StringDecoder.GetString(-1602750481), new object[0]);
        // The module ID is the only argument after the message type.
        message.Add(this.moduleId);
        return message;
    }

    protected override void ProcessResponse(Message response)
    {
        // The boolean is read now and captured, so the closure delivers the reply's value whenever
        // it runs.
        bool myVarOfMessage = response.GetBoolean(0u);
        this.responseCallback = delegate ()
        {
            Svelto.ServiceLayer.IServiceAnswer<bool> serviceAnswer = this.answerHandler as Svelto.ServiceLayer.IServiceAnswer<bool>;
            // Done and progress are set before any callback runs, so callbacks see the task as
            // finished. onComplete always gets true, while succeed gets the server's value.
            this.SetDone(true);
            this.SetProgress(1f);
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed(myVarOfMessage);
            }
            if (this.onCompleteCallback != null)
            {
                this.onCompleteCallback(true);
            }
        };
    }

    private uint moduleId;

    private Action<bool> onCompleteCallback;

    private bool done;

    private float progressValue;
}
