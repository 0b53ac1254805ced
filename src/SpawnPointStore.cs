using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the arena's spawn points: for a team and machine size, the matching points take turns,
/// so machines spawning one after another do not meet at the same place.
/// </summary>
internal sealed class SpawnPointStore
{
    private readonly Dictionary<int, int> _turns = new Dictionary<int, int>();

    /// <summary>
    /// The active spawn points of the team whose size is the one asked (mega or not). With none,
    /// throws InvalidOperationException.
    /// </summary>
    public SpawningPoint __n822a79b5a4e5566905d12a05(int team, bool megaModule)
    {
        List<SpawningPoint> matching = new List<SpawningPoint>();
        foreach (SpawningPoint point in Object.FindObjectsOfType<SpawningPoint>())
        {
            if (point.team == team && point.megaModule == megaModule)
                matching.Add(point);
        }
        if (matching.Count == 0)
            throw new System.InvalidOperationException("No spawn point for team " + team + (megaModule ? " (mega)" : string.Empty));

        int key = team * 2 + (megaModule ? 1 : 0);
        int turn;
        _turns.TryGetValue(key, out turn);
        _turns[key] = turn + 1;
        return matching[turn % matching.Count];
    }
}
