using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Keeps the rail gun controllers of the teams in step: when a player's rail starts charging, the
/// controllers of that player's team start charging again with it.
/// </summary>
internal sealed class RemoteRailState
{
    private readonly Dictionary<int, List<INetEventTarget>> _managers = new Dictionary<int, List<INetEventTarget>>();

    [Inject]
    internal GameplayRules Teams { private get; set; }

    public void RegisterManager(INetEventTarget manager, int team)
    {
        List<INetEventTarget> managers;
        if (!_managers.TryGetValue(team, out managers))
        {
            managers = new List<INetEventTarget>();
            _managers[team] = managers;
        }
        if (!managers.Contains(manager))
            managers.Add(manager);
    }

    public void NotifyCharging(int playerId, RailGunWeapon rail)
    {
        List<INetEventTarget> managers;
        if (_managers.TryGetValue(Teams.GetTeam(TargetType.Player, playerId), out managers))
        {
            for (int i = 0; i < managers.Count; i++)
                managers[i].RestartCharging();
        }
    }
}
