/// <summary>
/// A PlayerIO request whose response carries one unsigned integer, which is handed to the set
/// answer's succeed callback and then to the OnComplete callbacks. ProcessResponse stores the value
/// and installs responseCallback; that callback, not ProcessResponse itself, marks the task done
/// with progress 1 and notifies both callbacks. SetAnswer and OnComplete must be called before the
/// callback runs for them to be notified.
/// </summary>
internal sealed class PlayerIdRequest : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<uint[]>, TotalRpRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask {
    private System.Action<bool> onComplete;
    private bool done;
    private float progressValue;
    /// <summary>
    /// A one-element array created once per request; the same array instance is passed to succeed.
    /// </summary>
    private uint[] result = new uint[1];
    public PlayerIdRequest() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602751453)) {
    }
    public bool isDone {
        get {
            return done;
        }
    }
    private void SetDone(bool value) {
        done = value;
    }
    public float progress {
        get {
            return progressValue;
        }
    }
    private void SetProgress(float value) {
        progressValue = value;
    }
    protected override PlayerIOClient.Message CreateRequestMessage() {
        return PlayerIOClient.Message.Create(StringDecoder.GetString(-1602751422), new object[0]);
    }
    protected override void ProcessResponse(PlayerIOClient.Message message) {
        // Reads the unsigned integer at index 0 of the response into the single slot.
        result[0] = message.GetUInt(0u);
        ScheduleCompletion();
    }
    public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> callback) {
        onComplete += callback;
        return this;
    }
    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<uint[]> answer) {
        answerHandler = answer;
        return this;
    }
    private void ScheduleCompletion() {
        // Assigning responseCallback only stores this lambda; when it runs is up to the base
        // class.
        responseCallback = () => {
            SetDone(true);
            SetProgress(1f);
            Svelto.ServiceLayer.IServiceAnswer<uint[]> answer = answerHandler as Svelto.ServiceLayer.IServiceAnswer<uint[]>;
            // A missing answer or a null succeed skips that call, but OnComplete callbacks are
            // still notified with true.
            if (answer != null && answer.succeed != null) {
                answer.succeed.Invoke(result);
            }
            if (onComplete != null) {
                onComplete.Invoke(true);
            }
        };
    }
}
