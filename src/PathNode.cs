using UnityEngine;

/// <summary>
/// A point of the arena's AI path: the node after it, and whether machines of the player's side
/// (or the AI's) spawn there.
/// </summary>
internal sealed class PathNode : MonoBehaviour
{
    public PathNode NextNode;
    public bool isSpawnNode;
    public bool playerSide;

    public Vector3 position
    {
        get { return transform.position; }
    }
}
