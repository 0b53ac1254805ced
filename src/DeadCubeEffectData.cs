using UnityEngine;

/// <summary>
/// The effect prefabs of destroyed cubes: a player's cube, a protonium cube (own team, enemy team
/// and neutral) and a player's debris.
/// </summary>
internal sealed class DeadCubeEffectData
{
    public GameObject deadCubePrefabPlayer;
    public GameObject protoniumDestroy;
    public GameObject protoniumDestroy_E;
    public GameObject protoniumDestroy_N;
    public GameObject debrisPrefabPlayer;
}
