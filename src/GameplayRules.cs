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

    /// <summary>
    /// The local player, and those on the local player's team, are allies; a neutral target is
    /// nobody's.
    /// </summary>
    public bool IsAlly(TargetType targetType, int id)
    {
        if (IsLocalPlayer(targetType, id))
            return true;
        int team = GetTeam(targetType, id);
        return team != -1 && team == GetTeam(TargetType.Player, _localPlayerId);
    }

    /// <summary>
    /// The targets of the type on a team, other than the local player's team.
    /// </summary>
    public IList<int> GetEnemyPlayerIds(TargetType targetType)
    {
        List<int> enemies = new List<int>();
        int localTeam = GetTeam(TargetType.Player, _localPlayerId);
        foreach (KeyValuePair<KeyValuePair<TargetType, int>, int> entry in _teams)
        {
            if (entry.Key.Key == targetType && entry.Value != -1 && entry.Value != localTeam)
                enemies.Add(entry.Key.Value);
        }
        return enemies;
    }

    /// <summary>
    /// Whether the team is the local player's.
    /// </summary>
    public bool scr(int team)
    {
        return team != -1 && team == GetTeam(TargetType.Player, _localPlayerId);
    }

    /// <summary>
    /// Whether the team has players other than the local one, whose rails the local rail guns
    /// charge along with.
    /// </summary>
    public bool IsTeamFiringRailsStatus(TargetType targetType, int team)
    {
        foreach (KeyValuePair<KeyValuePair<TargetType, int>, int> entry in _teams)
        {
            if (entry.Key.Key == targetType && entry.Value == team && !IsLocalPlayer(entry.Key.Key, entry.Key.Value))
                return true;
        }
        return false;
    }
}
