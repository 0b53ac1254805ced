using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The AI side of spawning: where on the arena's AI path a machine spawns, and the mind an AI
/// machine is given.
/// </summary>
internal sealed class MachineFactory
{
    private readonly Dictionary<bool, int> _turns = new Dictionary<bool, int>();

    /// <summary>
    /// The active spawn nodes of the side asked take turns, so machines spawning one after
    /// another do not meet at the same place. With none, throws InvalidOperationException.
    /// </summary>
    public PathNode GetSpawnNode(bool playerSide)
    {
        List<PathNode> matching = new List<PathNode>();
        foreach (PathNode node in Object.FindObjectsOfType<PathNode>())
        {
            if (node.isSpawnNode && node.playerSide == playerSide)
                matching.Add(node);
        }
        if (matching.Count == 0)
            throw new System.InvalidOperationException("No AI spawn node on the " + (playerSide ? "player's" : "AI's") + " side");

        int turn;
        _turns.TryGetValue(playerSide, out turn);
        _turns[playerSide] = turn + 1;
        return matching[turn % matching.Count];
    }

    public MachineMind AddMind(GameObject machine, FasterList<Transform> cubes, RobotBuildConfig config, float range, int count, float delay)
    {
        MachineMind mind = machine.AddComponent<MachineMind>();
        mind.config = config;
        mind.moveMachine = new MachineMovement(cubes);
        mind.range = range;
        mind.count = count;
        mind.delay = delay;
        return mind;
    }
}
