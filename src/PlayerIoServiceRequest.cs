/*
 * Requests registration of a new machine over PlayerIO by sending an empty "Login" message. It
 * decodes the reply into a MachineLoginInfo and prepares a callback that passes that info to the
 * answer's succeed handler.
 */
using PlayerIOClient;

internal sealed class PlayerIoServiceRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<MachineLoginInfo>
{
    public PlayerIoServiceRequest() : base("MachineEntrance", "RegisterNewMachine")
    {

    }

    /// <summary>
    /// Hides the base SetAnswer and returns this, so calls can be chained.
    /// </summary>
    new public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo> answer)
    {
        this.answerHandler = answer;
        return this;
    }

    protected override Message CreateRequestMessage()
    {
        Message m = Message.Create("Login");

        return m;
    }

    protected override void ProcessResponse(Message message)
    {
        // Fields are read by position: machine id at 0, maximum objects at 1 and the full flag at
        // 2.
        uint index = 0;

        uint machineId = message.GetUInt(index++);
        uint maxObjects = message.GetUInt(index++);

        bool isFull = message.GetBoolean(index++);

        MachineLoginInfo machineLoginInfo = new MachineLoginInfo(machineId, maxObjects, isFull);
          
        // The result is stored in responseCallback rather than delivered here; it is dropped if
        // the answer is not typed for MachineLoginInfo or has no succeed handler.
        responseCallback = delegate
        {
            Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo> answer = answerHandler as Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo>;

            if (answer != null && answer.succeed != null)
                answer.succeed.Invoke(machineLoginInfo);
        };
    }
}
