// Stand-in for Svelto.Tasks' task contracts (outside framework): a task that runs once and tells
// its listeners when it is done.
using System;

namespace Svelto.Tasks
{
    public interface IAbstractTask
    {
        bool isDone { get; }
        float progress { get; }
        IAbstractTask OnComplete(Action<bool> onComplete);
    }

    public interface ITask : IAbstractTask
    {
        void Execute();
    }
}
