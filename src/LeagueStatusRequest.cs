/*
 * Asynchronous player-service request that sends one entity database id and receives a single
 * boolean. CreateRequestMessage builds the message from the id given to Inject. ProcessResponse
 * reads the boolean and stores a callback that marks the task done at full progress. That callback
 * passes the boolean to the success handler of the answer given to SetAnswer and notifies the
 * OnComplete listeners with true.
 */
using System;
using PlayerIOClient;
using Svelto.ServiceLayer;
using Svelto.Tasks;

sealed class LeagueStatusRequest:AAsyncAbstractPlayerIOTask,IServiceRequest<uint>,IAnswerOnComplete<bool>,IRequestAnswer,IServiceRequest,IAbstractTask,ITask
{
  uint entityDbId;
  bool done;
  float currentProgress;
  public LeagueStatusRequest():base(StringDecoder.GetString(-1602801839),StringDecoder.GetString(-1602758389)) { }
  event Action<bool> onCompleted;
  public bool isDone
  {
    get { return done; }
  }
  void SetDone(bool value)
  {
    done=value;
  }
  public float progress
  {
    get { return currentProgress; }
  }
  void SetProgress(float value)
  {
    currentProgress=value;
  }
  public void Inject(uint entityDBID)
  {
    entityDbId=entityDBID;
  }
  public IAbstractTask OnComplete(Action<bool> optionalCallback)
  {
    // Listeners add up, so each OnComplete call registers one more callback, and all of them run
    // on completion.
    onCompleted+=optionalCallback;
    return this;
  }
  public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
  {
    answerHandler=answer;
    return this;
  }
  protected override Message CreateRequestMessage()
  {
    Message message=Message.Create(StringDecoder.GetString(-1602754532),new object[0]);
    // The id is the only parameter, so it must be injected before the request executes.
    message.Add(entityDbId);
    return message;
  }
  protected override void ProcessResponse(Message message)
  {
    bool entityValidity=message.GetBoolean(0U);
    // Only stored here. The answer and completion callbacks run when the base class invokes responseCallback.
    responseCallback=delegate
    {
      IServiceAnswer<bool> serviceAnswer=answerHandler as IServiceAnswer<bool>;
      SetDone(true);
      SetProgress(1.0f);
      // The answer is optional: if there is none, or it has no success handler, only the
      // completion listeners run.
      if (serviceAnswer!=null && serviceAnswer.succeed!=null)
      {
        serviceAnswer.succeed(entityValidity);
      }
      if (onCompleted!=null)
      {
        onCompleted(true);
      }
    };
  }
}
