using System.Collections.Generic;

/// <summary>
/// The rules of the match about its targets: which are out of play (a dead player's, until it is
/// initialised again) and how many levels the match has.
/// </summary>
internal sealed class GameRules
{
    private readonly HashSet<KeyValuePair<TargetType, int>> _disabled = new HashSet<KeyValuePair<TargetType, int>>();
    private int _levelCount = 1;

    /// <summary>
    /// Takes the target out of play.
    /// </summary>
    public void aefe(TargetType targetType, int id)
    {
        _disabled.Add(new KeyValuePair<TargetType, int>(targetType, id));
    }

    public void EnableTarget(TargetType targetType, int id)
    {
        _disabled.Remove(new KeyValuePair<TargetType, int>(targetType, id));
    }

    public bool IsTargetDisabled(TargetType targetType, int id)
    {
        return _disabled.Contains(new KeyValuePair<TargetType, int>(targetType, id));
    }

    /// <summary>
    /// True while the target is in play.
    /// </summary>
    public bool Exists(TargetType targetType, int id)
    {
        return !IsTargetDisabled(targetType, id);
    }

    /// <summary>
    /// Levels count from 0; a match has one level unless the server sets more.
    /// </summary>
    public bool IsFinalLevel(TargetType targetType, int level)
    {
        return level + 1 >= _levelCount;
    }

    public void SetLevelCount(int levelCount)
    {
        _levelCount = levelCount;
    }
}
