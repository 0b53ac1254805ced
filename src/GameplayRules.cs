/// <summary>
/// The rules of play about the players of the match: which player is this client's, the level
/// being played and how long a dead player waits to respawn.
/// </summary>
internal sealed class GameplayRules
{
    private const int RespawnWaitSeconds = 5;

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
}
