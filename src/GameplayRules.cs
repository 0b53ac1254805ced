using System.Collections.Generic;

/// <summary>
/// The rules of play about the players of the match: which player is this client's, the teams,
/// the level being played and how long a dead player waits to respawn.
/// </summary>
internal sealed class GameplayRules
{
    private const int RespawnWaitSeconds = 5;

    private readonly Dictionary<KeyValuePair<TargetType, int>, int> _teams = new Dictionary<KeyValuePair<TargetType, int>, int>();
    private int _localPlayerId = -1;
    private int _currentLevel;

    public void SetLocalPlayerId(int playerId)
    {
        _localPlayerId = playerId;
    }

    public int GetLocalPlayerId()
    {
        return _localPlayerId;
    }

    public bool IsLocalPlayer(TargetType targetType, int id)
    {
        return targetType == TargetType.Player && id == _localPlayerId;
    }

    public int GetCurrentLevel()
    {
        return _currentLevel;
    }

    public void SetCurrentLevel(int level)
    {
        _currentLevel = level;
    }

    public int GetRespawnWaitSeconds()
    {
        return RespawnWaitSeconds;
    }

    public void SetTeam(TargetType targetType, int id, int team)
    {
        _teams[new KeyValuePair<TargetType, int>(targetType, id)] = team;
    }

    /// <summary>
    /// -1 for a target on no team (neutral).
    /// </summary>
    public int GetTeam(TargetType targetType, int id)
    {
        int team;
        return _teams.TryGetValue(new KeyValuePair<TargetType, int>(targetType, id), out team) ? team : -1;
    }
}
