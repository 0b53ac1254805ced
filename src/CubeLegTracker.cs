using System.Collections.Generic;

/// <summary>
/// The legs a machine has now.
/// </summary>
internal sealed class CubeLegTracker
{
    public readonly List<CubeLeg> legs = new List<CubeLeg>();

    public void Register(CubeLeg leg)
    {
        legs.Add(leg);
    }

    public void Unregister(CubeLeg leg)
    {
        legs.Remove(leg);
    }
}
