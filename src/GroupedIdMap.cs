/*
 * Maps uint keys to lists of uint ids and carries a score that starts at float.MinValue.
 */
using System.Collections.Generic;

internal sealed class GroupedIdMap
{
    internal Dictionary<uint, List<uint>> idGroups;
    internal float bestScore = float.MinValue;

    public GroupedIdMap()
    { }

    public GroupedIdMap(GroupedIdMap other)
    {
        // Builds a deep copy: each list is rebuilt element by element, so edits to the copy's
        // lists leave other's lists untouched. other.idGroups must be non-null, and the
        // parameterless constructor leaves it null.
        idGroups = new Dictionary<uint, List<uint>>();
        foreach (KeyValuePair<uint, List<uint>> current in other.idGroups)
        {
            List<uint> list = new List<uint>();
            for (int i = 0; i < current.Value.Count; i++)
            {
                list.Add(current.Value[i]);
            }
            idGroups.Add(current.Key, list);
        }
        bestScore = other.bestScore;
    }
}
