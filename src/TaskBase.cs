/*
 * Base for Player.IO-backed tasks: when the base class passes in a server response, the task marks
 * itself done, sets progress to 1 and raises its completion event with true. Callers attach
 * handlers through OnComplete, which returns the task so calls can be chained.
 */
using System;
using System.Runtime.CompilerServices;
using PlayerIOClient;
using Svelto.Tasks;

internal abstract class TaskBase : AAsyncAbstractPlayerIOTask, IAbstractTask, ITask
{
    #region Constructors

    protected TaskBase(string name, string errorMessage) : base(name, errorMessage)
    {
    }

    protected TaskBase(string name, string errorMessage, int timeout) : base(name, errorMessage, timeout)
    {
    }

    protected TaskBase()
    {
    }

    #endregion

    #region Callbacks

    event Action<bool> onComplete;

    /// <summary>
    /// Synchronized locks on this instance, so concurrent calls to these two helpers run one at a
    /// time.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    void SafeAdd(Action<bool> value)
    {
        onComplete += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void SafeRemove(Action<bool> value)
    {
        onComplete -= value;
    }

    #endregion

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    /// <summary>
    /// Attach an event handler to this task to receive notifications when it is complete.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        this.onComplete += onComplete;

        return this;
    }

    /// <summary>
    /// Any response counts as success; the message content is never read.
    /// </summary>
    protected override void ProcessResponse(Message message)
    {
        HandleComplete();
    }

    void HandleComplete()
    {
        isDone = true;
        progress = 1f;

        // Skipped when no handler is attached; otherwise every handler receives true.
        if (onComplete != null)
            onComplete(true);
    }
}
