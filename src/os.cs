using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's structures that are hostile to the local player: a structure joins when it turns
/// hostile and leaves when it turns friendly.
/// </summary>
internal sealed class os
{
    private readonly HashSet<GameObject> _hostile = new HashSet<GameObject>();

    public void hph(bool isHostile, GameObject structure)
    {
        if (isHostile)
            _hostile.Add(structure);
        else
            _hostile.Remove(structure);
    }
}
