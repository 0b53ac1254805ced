using UnityEngine;

/// <summary>
/// The mind of an AI machine, on its object: what it was built as, how it moves, where on the AI
/// path it heads next, its AI level, and the range, count and delay it was given.
/// </summary>
internal sealed class MachineMind : MonoBehaviour
{
    public RobotBuildConfig config;
    public MachineMovement moveMachine;
    public PathNode nextPathNode;
    public int aiIndex;
    public float range;
    public int count;
    public float delay;
}
