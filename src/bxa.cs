using System.Collections.Generic;

/// <summary>
/// The active tesla rams of each player. When one of a player's rams has struck, the player's rams
/// shed the blades their cubes' health no longer holds.
/// </summary>
internal sealed class bxa
{
    private readonly Dictionary<int, List<TeslaRamController>> _rams = new Dictionary<int, List<TeslaRamController>>();

    public void acka(int playerId, TeslaRamController ram)
    {
        List<TeslaRamController> rams;
        if (!_rams.TryGetValue(playerId, out rams))
        {
            rams = new List<TeslaRamController>();
            _rams.Add(playerId, rams);
        }
        if (!rams.Contains(ram))
            rams.Add(ram);
    }

    public void ackb(int playerId, TeslaRamController ram)
    {
        List<TeslaRamController> rams;
        if (_rams.TryGetValue(playerId, out rams))
            rams.Remove(ram);
    }

    public void ackd(int playerId)
    {
        List<TeslaRamController> rams;
        if (!_rams.TryGetValue(playerId, out rams))
            return;
        foreach (TeslaRamController ram in rams.ToArray())
            ram.RemoveExcessBlades();
    }
}
