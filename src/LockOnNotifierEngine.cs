using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Tells the local player when other players lock on to its machine: the lock each shooter holds
/// on it, from 1 to 3 as it builds, until the shooter lets it go (0). An alert about another
/// player is not this player's and changes nothing.
/// </summary>
internal sealed class LockOnNotifierEngine
{
    private readonly Dictionary<int, int> locks = new Dictionary<int, int>();

    [Inject]
    internal GameplayRules Rules { private get; set; }

    public void SetPlayerLockAlert(int shooterId, int targetId, int lockState)
    {
        if (!Rules.IsLocalPlayer(TargetType.Player, targetId))
            return;
        if (lockState == 0)
            locks.Remove(shooterId);
        else
            locks[shooterId] = lockState;
    }

    /// <summary>
    /// The strongest lock held on the local player's machine, 0 for none.
    /// </summary>
    public int GetLockLevel()
    {
        int level = 0;
        foreach (int state in locks.Values)
        {
            if (state > level)
                level = state;
        }
        return level;
    }
}
