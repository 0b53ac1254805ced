using UnityEngine;

/// <summary>
/// A place in the arena where a team's machines spawn; a mega spawn point has room for a machine
/// with a mega module.
/// </summary>
internal sealed class SpawningPoint : MonoBehaviour
{
    public int team;
    public bool megaModule;
}
