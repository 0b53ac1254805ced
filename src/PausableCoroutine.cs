/*
 * Lets a runner step an enumerator with pause and stop support. StartEnumerator stops the current
 * task; if that task has not yet completed, the new enumerator is held as pending and started from
 * MoveNext once the runner sees the stop, otherwise it starts at once. The task is paused when
 * either this object or its runner is paused, and an optional wrapper can surround each task.
 */
using System;
using System.Collections;
using Svelto.Tasks;

internal sealed class PausableCoroutine : IEnumerator, IPausableTask
{
    private IRunner runner;
    private IEnumerator task;
    private bool stopped;
    private bool paused;
    private bool hasPendingStart;
    private IEnumerator pendingEnumerator;
    private bool pendingUseDirectly;
    private Func<IEnumerator, PausableCoroutine, IEnumerator> taskWrapper;
    /// <summary>
    /// Starts true, so the first StartEnumerator starts the task at once instead of queuing it.
    /// </summary>
    private bool completed = true;

    internal PausableCoroutine(Func<IEnumerator, PausableCoroutine, IEnumerator> wrapper, IRunner taskRunner)
    {
        taskWrapper = wrapper;
        runner = taskRunner;
    }

    internal PausableCoroutine(IRunner taskRunner)
    {
        runner = taskRunner;
    }

    public object Current
    {
        get
        {
            if (task != null)
            {
                return task.Current;
            }
            return null;
        }
    }

    public bool MoveNext()
    {
        // A stop from either side ends this run; a queued start is launched here, once the old run
        // has actually ended.
        if (stopped || runner.stopped)
        {
            completed = true;
            if (hasPendingStart)
            {
                hasPendingStart = false;
                StartNow(pendingEnumerator, pendingUseDirectly);
            }
            return false;
        }
        // While paused, it returns true without stepping, so the runner keeps this task alive.
        if (!runner.paused && !paused)
        {
            completed = !task.MoveNext();
            return !completed;
        }
        return true;
    }

    public void Reset()
    {
        throw new NotSupportedException(StringDecoder.GetString(-1602870756));
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    internal void StartEnumerator(IEnumerator enumerator, bool useDirectly)
    {
        // Setting stopped makes the running loop end at its next MoveNext, and Resume clears any
        // pause so the new task does not start paused.
        ClearCurrent();
        Resume();
        if (!completed)
        {
            pendingEnumerator = enumerator;
            pendingUseDirectly = useDirectly;
            hasPendingStart = true;
        }
        else
        {
            StartNow(enumerator, useDirectly);
        }
    }

    internal void ClearCurrent()
    {
        stopped = true;
        task = null;
    }

    private void StartNow(IEnumerator enumerator, bool useDirectly)
    {
        stopped = false;
        completed = false;
        SetTask(enumerator, useDirectly);
        // The runner is handed this object, so every step passes through the pause and stop checks
        // in MoveNext.
        runner.StartCoroutine(this);
    }

    private void SetTask(IEnumerator enumerator, bool useDirectly)
    {
        if (!useDirectly)
        {
            // When not used directly, the enumerator is wrapped in a SingleTask, reusing the
            // existing one if task already holds it.
            SingleTask singleTask = task as SingleTask;
            if (singleTask != null)
            {
                singleTask.Reuse(enumerator);
            }
            else
            {
                task = new SingleTask(enumerator);
            }
        }
        else
        {
            task = enumerator;
        }
        if (taskWrapper != null)
        {
            // The wrapper is applied last and receives this coroutine as well as the task.
            task = taskWrapper(task, this);
        }
    }
}
