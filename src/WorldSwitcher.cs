using System.Collections;
using Svelto.DataStructures;

/// <summary>
/// Moves the player between the workshop and the simulation. The tasks added to
/// OnWorldIsSwitching run once, one after the other, when the world changes: they belong to the
/// world being left.
/// </summary>
internal sealed class WorldSwitcher : IDispatchWorldSwitching
{
    private readonly FasterList<IEnumerator> _onWorldIsSwitching = new FasterList<IEnumerator>();

    public FasterList<IEnumerator> OnWorldIsSwitching
    {
        get { return _onWorldIsSwitching; }
    }

    public void SwitchWorld(bool toSimulation)
    {
        TaskRunner.Instance.Run(Switch(toSimulation), true);
    }

    private IEnumerator Switch(bool toSimulation)
    {
        // The tasks see the world being entered.
        GameFlags.IsSimulation = toSimulation;
        IEnumerator[] tasks = _onWorldIsSwitching.ToArray();
        _onWorldIsSwitching.Clear();
        for (int i = 0; i < tasks.Length; i++)
            while (tasks[i].MoveNext())
                yield return tasks[i].Current;
    }
}
