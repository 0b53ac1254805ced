using System.Collections;
using System.Collections.Generic;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Clocks, timers and coroutine runners, each on a freshly started main context.
/// </summary>
public class FoundationTests
{
    [Fact]
    public void CountdownTicksFromMainAndReachesTheHudTimerAtGameStart()
    {
        Main main = MainContext.Start();
        CountdownTimer countdown = main.Get<CountdownTimer>();
        List<float> reported = new List<float>();
        countdown.AddTickHandler(reported.Add);
        countdown.SetRemainingTime(1f);
        countdown.Start();
        // A frame takes 0.02 s: 10 frames bring 1 s to 0.8, one tick report per frame.
        FrameLoop.Run(10);

        Assert.Equal(0.8f, countdown.GetRemainingTime(), 3);
        Assert.Equal(10, reported.Count);
        GameTimer timer = Object.FindObjectOfType<GameTimer>();
        // The HUD timer exists only after the game start.
        Assert.Null(timer);
        main.Get<IStateService>().elr();
        timer = Object.FindObjectOfType<GameTimer>();
        // The new timer starts from the countdown's current time, not its starting 1.
        Assert.Equal(0.8f, timer.time, 3);

        FrameLoop.Run(50);
        Assert.Equal(0f, countdown.GetRemainingTime());
        Assert.Equal(0f, timer.time);
        // The countdown stops at 0 after 40 more frames, but tick reports go on each frame: 60 in
        // all.
        Assert.Equal(60, reported.Count);
    }

    [Fact]
    public void AnActivatorWithNoTimerYetSkipsTheGameStart()
    {
        Main main = MainContext.Start();
        TimerActivator early = new TimerActivator { Events = main.Get<IStateService>(), Broadcaster = main.Get<CountdownTimer>() };
        ((Svelto.IoC.IInjectionListener)early).OnDependenciesInjected();
        main.Get<IStateService>().elr();
        // Main's own activator still creates the timer; the early one neither blocks the game
        // start nor throws.
        Assert.NotNull(Object.FindObjectOfType<GameTimer>());
    }

    [Fact]
    public void ClockEngineDerivesElapsedTimeFromTheCountdownAndRunsItsQueues()
    {
        Main main = MainContext.Start();
        CountdownTimer countdown = main.Get<CountdownTimer>();
        ClockEngine clock = main.Get<ClockEngine>();
        countdown.SetRemainingTime(12.2f);
        clock.Configure(300, 30, 2, 300);
        Assert.Equal(287, clock.GetFrameTime());

        int timed = 0, restarts = 0;
        List<int> ticks = new List<int>();
        clock.ScheduleTimedAction(() => timed++);
        clock.AddRestartListener(() => restarts++);
        clock.ScheduleFrameTick(ticks.Add);
        clock.Tick(1);
        clock.Tick(2);
        Assert.Equal(1, timed);
        // The frame tick runs once, with the frame after 287; the timed action also runs only once
        // across two ticks.
        Assert.Equal(new[] { 288 }, ticks);
        // Not ready until a restart has been requested and ticked.
        Assert.False(clock.CheckReady());

        clock.RequestRestart();
        clock.Tick(3);
        clock.Tick(4);
        // One restart call per tick after the request.
        Assert.Equal(2, restarts);
        Assert.True(clock.CheckReady());
        clock.EndCycle(2.2f, 1000);
        // EndCycle sets the frame time again from its arguments.
        Assert.Equal(990, clock.GetFrameTime());
        clock.Tick(5);
        // EndCycle has emptied both queues, so ticks call nothing more.
        Assert.Equal(1, timed);
        Assert.Equal(2, restarts);
    }

    [Fact]
    public void ClockEngineReportsItemCountChangesSinceTheLastCycle()
    {
        ClockEngine clock = MainContext.Start().Get<ClockEngine>();
        List<int> diffs = new List<int>();
        clock.AddItemsChangedListener((items, diff) => diffs.Add(diff));
        clock.NotifyItemsChanged(new Svelto.DataStructures.FasterList<bool> { true, true, true });
        clock.NotifyItemsChanged(new Svelto.DataStructures.FasterList<bool> { true });
        clock.EndCycle(0f, 0);
        clock.NotifyItemsChanged(new Svelto.DataStructures.FasterList<bool> { true, false });
        // Each diff is against the previous count: 0 to 3, 3 to 1, then after EndCycle 0 to 2;
        // false entries count as items too.
        Assert.Equal(new[] { 3, -2, 2 }, diffs);
    }

    [Fact]
    public void CooldownTimerRepeatsItsCallbackEachInterval()
    {
        int calls = 0;
        CooldownTimer cooldown = new CooldownTimer(() => calls++, 0.05f);
        for (int i = 0; i < 10; i++)
            cooldown.Tick(0.02f);
        // 0.2 s in 0.02 s steps at a 0.05 s interval fires 3 times, not 4.
        Assert.Equal(3, calls);
        CooldownTimer never = new CooldownTimer(() => calls++, 0f);
        // A zero interval never fires.
        never.Tick(1f);
        Assert.Equal(3, calls);
    }

    [Fact]
    public void CountdownTimer2CountsWallClockTimeToItsListeners()
    {
        CountdownTimer2 timer = new CountdownTimer2();
        int completed = 0;
        List<int> seconds = new List<int>();
        timer.AddCompletedListener(() => completed++);
        timer.AddSecondsListener(seconds.Add);
        Assert.False(timer.IsFinished());
        timer.StartTimer(0.05);
        timer.UpdateTimer(0f);
        // The seconds listener hears the time left rounded up: 0.05 s shows as 1.
        Assert.Equal(new[] { 1 }, seconds);
        // The timer reads the wall clock, not the delta passed in, so real time has to pass.
        System.Threading.Thread.Sleep(80);
        timer.UpdateTimer(0f);
        Assert.True(timer.IsFinished());
        Assert.Equal(1, completed);
        Assert.Equal(new[] { 1, 0 }, seconds);
        timer.StartTimer(0);
        // A zero-length start does not complete again.
        Assert.Equal(1, completed);
    }

    /// <summary>
    /// Records each step index and never ends, so only stopping ends it.
    /// </summary>
    static IEnumerator Count(List<int> steps)
    {
        for (int i = 0; ; i++)
        {
            steps.Add(i);
            yield return null;
        }
    }

    [Fact]
    public void CoroutineRunnerRunsAndStopsTasksOnItsRunnerObject()
    {
        IRunner runner = MainContext.Start().Get<IRunner>();
        List<int> steps = new List<int>();
        runner.StartCoroutine(Count(steps));
        FrameLoop.Run(3);
        // The first step runs at start, then one per frame: 3 frames give 4 steps.
        Assert.Equal(new[] { 0, 1, 2, 3 }, steps);
        Assert.NotNull(GameObject.Find("RunnerBehaviour"));

        runner.StopAllCoroutines();
        FrameLoop.Run(3);
        Assert.True(runner.stopped);
        // No step runs after stopping.
        Assert.Equal(4, steps.Count);
    }

    [Fact]
    public void PausableCoroutinePausesAndDefersARestartUntilTheOldRunEnds()
    {
        IRunner runner = MainContext.Start().Get<IRunner>();
        List<int> first = new List<int>(), second = new List<int>();
        PausableCoroutine task = new PausableCoroutine(runner);
        task.StartEnumerator(Count(first), false);
        FrameLoop.Run(2);
        task.Pause();
        FrameLoop.Run(3);
        // Paused frames add no steps.
        Assert.Equal(new[] { 0, 1, 2 }, first);
        task.Resume();
        FrameLoop.Run(1);
        Assert.Equal(4, first.Count);

        task.StartEnumerator(Count(second), true);
        // The restart takes no step at once.
        Assert.Empty(second);
        FrameLoop.Run(2);
        // The old run takes no step after the restart.
        Assert.Equal(4, first.Count);
        Assert.Equal(new[] { 0, 1 }, second);
    }

    [Fact]
    public void TaskRunnerRunsItsTasksOnMainsRunner()
    {
        MainContext.Start();
        List<int> steps = new List<int>();
        ITaskRoutine routine = TaskRunner.Instance.AllocateNewTask().Start(Count(steps), true);
        FrameLoop.Run(2);
        routine.Stop();
        FrameLoop.Run(2);
        // Step 0 runs at start and one per frame after; Stop ends it before the next frame.
        Assert.Equal(new[] { 0, 1, 2 }, steps);
    }

    [Fact]
    public void ElapsedTimerCountsWholeWallClockSecondsOnMainsRunner()
    {
        ElapsedTimer timer = MainContext.Start().Get<ElapsedTimer>();
        List<int> heard = new List<int>();
        timer.AddTickListener(heard.Add);
        timer.StartTicking();
        FrameLoop.Run(2);
        // Wall-clock time, not frames: two frames are well under one second.
        Assert.Equal(0, timer.GetElapsedSeconds());
        Assert.All(heard, s => Assert.Equal(0, s));
        System.Threading.Thread.Sleep(1050);
        FrameLoop.Run(1);
        Assert.Equal(1, timer.GetElapsedSeconds());
        Assert.Equal(1, heard[heard.Count - 1]);

        timer.StopTicking();
        FrameLoop.Run(1);
        // Stopping sends 0 to the listeners.
        Assert.Equal(0, heard[heard.Count - 1]);
    }
}
