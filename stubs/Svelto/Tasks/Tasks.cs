// Stand-in for Svelto.Tasks (outside framework): runners, pausable tasks, the single task that runs
// nested enumerators, and task routines started on a runner.
using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks
{
    public interface IRunner
    {
        bool paused { get; set; }
        bool stopped { get; }
        void StartCoroutine(IEnumerator task);
        void StopAllCoroutines();
    }

    public interface IPausableTask
    {
        void Pause();
        void Resume();
    }

    public interface ITaskRoutine
    {
        ITaskRoutine Start(IEnumerator task, bool useDirectly);
        void Stop();
    }

    /// <summary>Runs an enumerator and, depth first, every enumerator it yields.</summary>
    public sealed class SingleTask : IEnumerator
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        public SingleTask(IEnumerator task) { Reuse(task); }

        public void Reuse(IEnumerator task)
        {
            stack.Clear();
            stack.Push(task);
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                Current = top.Current;
                return true;
            }
            return false;
        }

        public void Reset() { throw new System.NotSupportedException(); }
    }

    /// <summary>A restartable task on a runner: starting again or stopping ends the run before.</summary>
    sealed class TaskRoutine : ITaskRoutine
    {
        readonly IRunner runner;
        Run current;

        public TaskRoutine(IRunner runner) { this.runner = runner; }

        public ITaskRoutine Start(IEnumerator task, bool useDirectly)
        {
            Stop();
            current = new Run(useDirectly ? task : new SingleTask(task));
            runner.StartCoroutine(current);
            return this;
        }

        public void Stop()
        {
            if (current != null) current.stopped = true;
            current = null;
        }

        sealed class Run : IEnumerator
        {
            readonly IEnumerator task;
            public bool stopped;

            public Run(IEnumerator task) { this.task = task; }
            public object Current { get { return task.Current; } }
            public bool MoveNext() { return !stopped && task.MoveNext(); }
            public void Reset() { }
        }
    }
}

/// <summary>The task runner of Svelto.Tasks: runs enumerators on the runner the composition root hands it.</summary>
public sealed class TaskRunner
{
    public static TaskRunner Instance { get; } = new TaskRunner();

    public Svelto.Tasks.IRunner Runner { get; set; }

    public void Run(IEnumerator task, bool useDirectly)
    {
        Runner.StartCoroutine(useDirectly ? task : new Svelto.Tasks.SingleTask(task));
    }

    public Svelto.Tasks.ITaskRoutine AllocateNewTask() { return new Svelto.Tasks.TaskRoutine(Runner); }
}
