using System.Collections;
using Svelto.DataStructures;

/// <summary>
/// Runs the tasks added to OnWorldIsSwitching when the player moves between the workshop and the
/// simulation.
/// </summary>
internal interface IDispatchWorldSwitching
{
    FasterList<IEnumerator> OnWorldIsSwitching { get; }
}
