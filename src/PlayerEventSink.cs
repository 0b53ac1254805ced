using System;
using Svelto.IoC;

/// <summary>
/// Where a player's machine goes: a spawn point from the server is handed to the spawn point
/// listeners (jnd); a death starts the player's respawn wait (jne).
/// </summary>
internal sealed class PlayerEventSink
{
    private Action<PlayerDeathEvent> _spawnPointReceived = delegate { };

    [Inject] internal GameEventSource Events { private get; set; }
    [Inject] internal GameplayRules Rules { private get; set; }

    public void AddSpawnPointListener(Action<PlayerDeathEvent> listener)
    {
        _spawnPointReceived += listener;
    }

    public void RemoveSpawnPointListener(Action<PlayerDeathEvent> listener)
    {
        _spawnPointReceived -= listener;
    }

    public void jnd(PlayerDeathEvent spawnPoint)
    {
        _spawnPointReceived(spawnPoint);
    }

    public void jne(PlayerDeathEvent death)
    {
        Events.RaiseWaitTimeStarted(death.poo, Rules.GetRespawnWaitSeconds());
    }
}
