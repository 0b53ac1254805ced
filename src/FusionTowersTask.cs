using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches fusion-tower settings once and caches them in GameState. Every answer gets its own deep
/// copy of the data.
/// </summary>
internal sealed class FusionTowersTask : AAsyncAbstractPlayerIOTask, Svelto.ServiceLayer.IAnswerOnComplete<FusionTowersData>, IFusionTowersRequest, IServiceRequest, IAbstractTask, ITask
{
    public FusionTowersTask() : base(StringDecoder.GetString(-1602800032), StringDecoder.GetString(-1602869303))
    {
    }

    private void SetDone(bool A_0)
    {
        this.done = A_0;
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetProgress(float A_0)
    {
        this.currentProgress = A_0;
    }
    
    public float progress
    {
        get
        {
            return this.currentProgress;
        }
    }

    public IAbstractTask OnComplete(Action<bool> A_0)
    {
        this.completed = (Action<bool>)Delegate.Combine(this.completed, A_0);
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<FusionTowersData> A_0)
    {
        this.answerHandler = A_0;
        return this;
    }

    /// <summary>
    /// When the data is already cached, the request answers and completes synchronously with no
    /// network call.
    /// </summary>
    public override void Execute()
    {
        if (GameState.FusionTowers != null)
        {
            IServiceAnswer<FusionTowersData> serviceAnswer = this.answerHandler as IServiceAnswer<FusionTowersData>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed.Invoke(this.CopyFusionTowersData());
            }
            this.Complete();
        }
        else
        {
            base.Execute();
        }
    }

    protected override PlayerIOClient.Message CreateRequestMessage()
    {
        return PlayerIOClient.Message.Create(StringDecoder.GetString(-1602871274), new object[0]);
    }

    /// <summary>
    /// Reads a count, then a (level, float, float) triple per upgrade, then two trailing floats.
    /// With a count of 2, the fields sit at indices 0, 1-3, 4-6, 7, 8.
    /// </summary>
    protected override void ProcessResponse(PlayerIOClient.Message A_0)
    {
        uint num = 0U;
        int count = A_0.GetInt(num++);
        Dictionary<uint, FusionTowersUpgradeData> dictionary = new Dictionary<uint, FusionTowersUpgradeData>();
        for (int i = 0; i < count; i++)
        {
            uint level = A_0.GetUInt(num++);
            float firstValue = A_0.GetFloat(num++);
            float num2 = A_0.GetFloat(num++);
            FusionTowersUpgradeData upgradeData = new FusionTowersUpgradeData(firstValue, num2);
            // A duplicate level from the server would throw here.
            dictionary.Add(level, upgradeData);
        }
        FusionTowersData fusionTowersData = new FusionTowersData(A_0.GetFloat(num++), A_0.GetFloat(num++), dictionary);
        GameState.FusionTowers = fusionTowersData;
        // The answer is deferred to the base class's responseCallback, but the completion below
        // fires right away, so completion can come before the answer.
        this.responseCallback = delegate()
        {
            IServiceAnswer<FusionTowersData> serviceAnswer = this.answerHandler as IServiceAnswer<FusionTowersData>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed.Invoke(this.CopyFusionTowersData());
            }
        };
        this.Complete();
    }

    /// <summary>
    /// The upgrade entries are copied so that callers cannot change the cached GameState instance.
    /// </summary>
    private FusionTowersData CopyFusionTowersData()
    {
        Dictionary<uint, FusionTowersUpgradeData> dictionary = new Dictionary<uint, FusionTowersUpgradeData>();
        foreach (KeyValuePair<uint, FusionTowersUpgradeData> keyValuePair in GameState.FusionTowers.upgradeData)
        {
            dictionary.Add(keyValuePair.Key, new FusionTowersUpgradeData(keyValuePair.Value));
        }
        FusionTowersData result = new FusionTowersData(GameState.FusionTowers.updateBonusFromMinute, GameState.FusionTowers.updateBonusToMinute, dictionary);
        return result;
    }

    /// <summary>
    /// Marks the task as done with full progress, then tells the completion listeners that it
    /// succeeded.
    /// </summary>
    private void Complete()
    {
        this.SetDone(true);
        this.SetProgress(1f);
        if (this.completed != null)
        {
            this.completed(true);
        }
    }

    private Action<bool> completed;

    private bool done;

    private float currentProgress;
}
