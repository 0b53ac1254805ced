/// <summary>
/// The battle's network events: the connection's own, those the client sends and those the server
/// sends, which Main binds to their commands.
/// </summary>
internal static class NetworkEvents
{
    internal enum NetworkEvent
    {
        // The connection.
        OnConnectingToServer,
        OnConnectingToRoom,
        OnFailedToConnectToServer,
        OnConnectionLost,
        OnDisconnectingFromRoom,
        OnDisconnectedFromRoom,
        OnDisconnectingFromServer,
        OnDisconnectedFromServer,

        // Spawning: a request, and the spawn point that answers it.
        RequestSpawnPoint,
        RequestPitSpawnPoint,
        FreeSpawnPoint,
        RegisterNewMachine,

        // The match.
        RoundStart,
        ProcessMessage,
        GameOver,
        GameWon,
        GameLost,
        BuildMatch,
        SurrenderVoteCast,
        SetClientPing,

        // The players.
        PlayerDied,
        PlayerXpGranted,
        InGameStats,
        PlayerRotation,
        CubeAction,
        DispatchCube,
        ServiceDispatch,
        BuildRequest,
        BuildAndExecute,

        // Bonuses.
        KillBonusRequest,
        DestroyCubesBonusRequest,

        // Team bases and fusion towers: hits on a base and fusion tower owners, from the server.
        TeamBaseHit,
        TeamBaseNanoBeamHit,
        FusionTowerState,

        // Weapons.
        RailGunState,
        NanoBeamFireState,
        NanoBeamFireAtPlayer,
        NanoBeamFireAtTeamBase,
        NanoBeamFireAtFusionTower,
        LockOnNotification,
        FireWeaponAtBase,
        FireEffect,
        FireWeapon,
        FireWeaponAtPlayer,
        FireWeaponAtFusionTower,
        OverclockLevelUp
    }
}
