/*
 * Shows a wait-time countdown on the HUD for the local player only. Once dependencies are
 * injected, it listens for wait start, machine spawn and cancel events. A start runs the Countdown
 * coroutine on a task routine, a spawn hides the view, and a cancel stops the routine and resets
 * the label and sprite.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class HUDWaitTimeController : IInjectionListener, IWaitForFrameworkDestruction
{
    private ITaskRoutine waitTimeTask;
    private GameEventSource waitTimeEvents;
    private GameplayRules targetFilter;
    private Simulation.HUDWaitTimeView hudView;

    void IInjectionListener.OnDependenciesInjected()
    {
        WaitTimeEvents.wge(new Action<int, int>(OnWaitTimeStarted));
        WaitTimeEvents.AddEntityBuiltListener(new Action<EntityBuildArgs>(OnMachineSpawned));
        WaitTimeEvents.wgg(new Action<int>(OnWaitTimeCancelled));
        waitTimeTask = TaskRunner.Instance.AllocateNewTask();
    }

    [Inject]
    internal GameEventSource WaitTimeEvents
    {
        private get { return waitTimeEvents; }
        set { waitTimeEvents = value; }
    }

    [Inject]
    internal GameplayRules TargetFilter
    {
        private get { return targetFilter; }
        set { targetFilter = value; }
    }

    internal Simulation.HUDWaitTimeView GetHudView()
    {
        return hudView;
    }

    internal void SetHudView(Simulation.HUDWaitTimeView view)
    {
        hudView = view;
    }

    public void OnFrameworkDestroyed()
    {
        WaitTimeEvents.wgf(new Action<int, int>(OnWaitTimeStarted));
        WaitTimeEvents.RemoveEntityBuiltListener(new Action<EntityBuildArgs>(OnMachineSpawned));
        WaitTimeEvents.wgh(new Action<int>(OnWaitTimeCancelled));
    }

    /// <summary>
    /// The view is hidden once the local player's machine is built.
    /// </summary>
    private void OnMachineSpawned(EntityBuildArgs args)
    {
        if (TargetFilter.IsLocalPlayer(TargetType.Player, args.playerId))
        {
            GetHudView().gameObject.SetActive(false);
        }
    }

    private void OnWaitTimeStarted(int playerId, int waitSeconds)
    {
        if (TargetFilter.IsLocalPlayer(TargetType.Player, playerId))
        {
            waitTimeTask.Start(Countdown(waitSeconds), true);
        }
    }

    /// <summary>
    /// The label shows the remaining time truncated plus one, so 89.4 seconds shows 90.
    /// lastShownSecond starts one past the duration, so the first frame always updates. A duration
    /// of 0 skips the loop and goes straight to the final label.
    /// </summary>
    private IEnumerator Countdown(int durationSeconds)
    {
        GetHudView().gameObject.SetActive(true);
        float remainingSeconds = durationSeconds;
        int lastShownSecond = durationSeconds + 1;
        while (remainingSeconds > 0f)
        {
            remainingSeconds -= Time.deltaTime;
            int currentSecond = (int)remainingSeconds + 1;
            if (currentSecond != lastShownSecond)
            {
                string label = string.Format(StringDecoder.GetString(-1602750298), currentSecond / 60, currentSecond % 60);
                GetHudView().UpdateLabel(label);
                GetHudView().PlaySound();
                lastShownSecond = currentSecond;
            }
            // The sprite gets the fraction left, from 1 down toward 0.
            GetHudView().UpdateSprite(remainingSeconds / durationSeconds);
            yield return null;
        }
        GetHudView().UpdateLabel(StringDecoder.GetString(-1602750253));
        GetHudView().UpdateSprite(0f);
    }

    private void OnWaitTimeCancelled(int playerId)
    {
        if (waitTimeTask != null && TargetFilter.IsLocalPlayer(TargetType.Player, playerId))
        {
            // Only a cancel for the local player stops its countdown.
            waitTimeTask.Stop();
            GetHudView().UpdateLabel(StringDecoder.GetString(-1602750253));
            GetHudView().AnimateSprite(0f);
        }
    }
}
