using Svelto.Tasks.Enumerators;
using PlayerIOClient;

/// <summary>
/// Requests a new machine registration and answers with its id, object limit and full flag.
/// </summary>
internal sealed class PlayerIoServiceRequest : ServiceRequestBase, Svelto.ServiceLayer.IAnswerOnComplete<MachineLoginInfo>
{
    public PlayerIoServiceRequest() : base("MachineEntrance", "RegisterNewMachine")
    {

    }

    /// <summary>
    /// Hides the base SetAnswer so the answer is typed to MachineLoginInfo; calls through the base
    /// type skip this one.
    /// </summary>
    new public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo> answer)
    {
        this._answer = answer;
        return this;
    }

    protected override Message BuildMessage()
    {
        Message m = Message.Create("Login");

        return m;
    }

    protected override void OnProcessAnswer(Message message)
    {
        // Fields are read by position: id, limit, full flag; reordering breaks parsing.
        uint index = 0;

        uint machineId = message.GetUInt(index++);
        uint maxObjects = message.GetUInt(index++);

        bool isFull = message.GetBoolean(index++);

        MachineLoginInfo machineLoginInfo = new MachineLoginInfo(machineId, maxObjects, isFull);
          
        // The answer is deferred into a delegate rather than invoked here, so the callback runs
        // wherever the base class calls it.
        _infoToAnswerTo = delegate
        {
            Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo> answer = _answer as Svelto.ServiceLayer.IServiceAnswer<MachineLoginInfo>;

            if (answer != null && answer.succeed != null)
                answer.succeed.Invoke(machineLoginInfo);
        };
    }
}
