/*
 * Turns the platoon queue and the matchmaking flag into one ConnectionState and raises
 * StateChanged only when that state changes. Queue refreshes and matchmaking events both update
 * the flags and then recompute the state. The matchmaking subscription is added on framework
 * initialization and removed on destruction.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class BuildQueueMonitor : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    private bool isInMatchmaking;
    private bool hasPlayers;
    private bool hasEmptyPlayerSlot;
    private bool isSinglePlayer = true;
    private ConnectionState networkMatchmakingState;

    public Action<ConnectionState> StateChanged = delegate { };

    [Inject]
    public AppEventHub ApplicationEvents { private get; set; }

    public void OnFrameworkInitialized()
    {
        ApplicationEvents.ctm += OnMatchmakingStateChanged;
    }

    public void OnFrameworkDestroyed()
    {
        ApplicationEvents.ctm -= OnMatchmakingStateChanged;
    }

    public void RefreshFromQueue(PlatoonState platoon)
    {
        // When idx() is false, the state is evaluated as zero players out of one slot, which is
        // the single-player case.
        if (!platoon.idx())
        {
            EvaluatePlayerState(0, 1);
            return;
        }

        var playerData = platoon.idw();

        // Counts only members whose state is InQueue.
        var count = System.Linq.Enumerable.Count(playerData, (p) => p.gkp == QueueItem.le.InQueue);
        int maxPlayers = platoon.idy();
        EvaluatePlayerState(count, maxPlayers);
    }

    private void EvaluatePlayerState(int connectedPlayers, int maxPlayers)
    {
        isSinglePlayer = maxPlayers == 1;
        hasPlayers = connectedPlayers > 0;
        // True exactly when every slot is taken, for example 3 of 3.
        hasEmptyPlayerSlot = connectedPlayers == maxPlayers;

        UpdateNetworkMatchmakingState();
    }

    private void OnMatchmakingStateChanged(bool isInMatchmaking)
    {
        this.isInMatchmaking = isInMatchmaking;
        UpdateNetworkMatchmakingState();
    }

    private void UpdateNetworkMatchmakingState()
    {
        // Single player always gives Idle. Outside matchmaking it is Waiting when anyone is queued
        // and Idle otherwise. In matchmaking it is Ready when all slots are filled and Searching
        // otherwise.
        ConnectionState newState = ConnectionState.Idle;

        if (isSinglePlayer)
            newState = ConnectionState.Idle;
        else if (!isInMatchmaking)
        {
            if (hasPlayers)
                newState = ConnectionState.Waiting;
        }
        else
        {
            if (hasEmptyPlayerSlot)
                newState = ConnectionState.Ready;
            else
                newState = ConnectionState.Searching;
        }

        // The stored state starts at the enum's default, so a first result equal to that default
        // raises no event.
        if (networkMatchmakingState != newState)
        {
            StateChanged(newState);
            networkMatchmakingState = newState;
        }
    }
}
