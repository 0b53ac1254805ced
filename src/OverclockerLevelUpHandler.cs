using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Passes overclocker level-ups on to the level-up targets of the machine that owns them.
/// </summary>
internal sealed class OverclockerLevelUpHandler : IInjectionListener, IWaitForFrameworkDestruction
{
    public OverclockerLevelUpHandler()
    {
    }

    [Inject]
    internal GameEventSource GameEvents
    {
        private get
        {
            return this.gameEvents;
        }

        set
        {
            this.gameEvents = value;
        }
    }

    [Inject]
    internal GameplayRules PlayerTeamService
    {
        private get
        {
            return this.playerTeamService;
        }

        set
        {
            this.playerTeamService = value;
        }
    }

    [Inject]
    internal OverclockerEvents Overclocker
    {
        private get
        {
            return this.overclocker;
        }

        set
        {
            this.overclocker = value;
        }
    }

    void IInjectionListener.OnDependenciesInjected()
    {
        this.GameEvents.AddEntityBuiltListener(this.OnEntityBuilt);
        this.Overclocker.OnLevelUp += this.OnOverclockerLevelUp;
    }

    public void OnFrameworkDestroyed()
    {
        this.GameEvents.RemoveEntityBuiltListener(this.OnEntityBuilt);
        this.Overclocker.OnLevelUp -= this.OnOverclockerLevelUp;
    }

    /// <summary>
    /// For the local player every collected target is notified, whatever the owner id. For other
    /// players only the list stored under that owner id is notified.
    /// </summary>
    private void OnOverclockerLevelUp(int A_0, uint A_1, OverclockerLevelData A_2)
    {
        if (this.PlayerTeamService.IsLocalPlayer(TargetType.Player, A_0))
        {
            for (int i = 0; i < this.localTargets.Count; i++)
            {
                this.localTargets[i].LevelUp(A_2);
            }
            return;
        }
        List<ILevelUpTarget> list;
        if (this.remoteTargets.TryGetValue(A_0, out list))
        {
            for (int j = 0; j < list.Count; j++)
            {
                list[j].LevelUp(A_2);
            }
        }
    }

    /// <summary>
    /// For the local player, every ILevelUpTarget in the machine is collected; a rebuild replaces
    /// the targets of the machine built before.
    /// </summary>
    private void OnEntityBuilt(EntityBuildArgs A_0)
    {
        if (this.PlayerTeamService.IsLocalPlayer(TargetType.Player, A_0.playerId))
        {
            this.localTargets.Clear();
            MonoBehaviour[] componentsInChildren = A_0.machineInfo.Bodies[0].Root.gameObject.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour monoBehaviour in componentsInChildren)
            {
                if (monoBehaviour is ILevelUpTarget)
                {
                    this.localTargets.Add(monoBehaviour as ILevelUpTarget);
                }
            }
            return;
        }
        // For remote owners only three cube types are kept, and the list replaces any previous
        // list for that owner.
        List<ILevelUpTarget> list = new List<ILevelUpTarget>();
        MonoBehaviour[] componentsInChildren2 = A_0.machineInfo.Bodies[0].Root.gameObject.GetComponentsInChildren<MonoBehaviour>();
        MonoBehaviour[] array3 = componentsInChildren2;
        for (int j = 0; j < array3.Length; j++)
        {
            MonoBehaviour monoBehaviour2 = array3[j];
            if (monoBehaviour2 is ElectroplateCube || monoBehaviour2 is CubeEnemyRadar || monoBehaviour2 is CubeRadarJammer)
            {
                // The as cast gives null for any of these types that does not implement
                // ILevelUpTarget, and LevelUp would then throw.
                list.Add(monoBehaviour2 as ILevelUpTarget);
            }
        }
        this.remoteTargets[A_0.playerId] = list;
    }

    /// <summary>
    /// Lets targets built outside OnEntityBuilt join the local list.
    /// </summary>
    internal void AddLevelUpTarget(ILevelUpTarget A_0)
    {
        this.localTargets.Add(A_0);
    }

    private List<ILevelUpTarget> localTargets = new List<ILevelUpTarget>();

    private Dictionary<int, List<ILevelUpTarget>> remoteTargets = new Dictionary<int, List<ILevelUpTarget>>();

    private GameEventSource gameEvents;

    private GameplayRules playerTeamService;

    private OverclockerEvents overclocker;
}
