/*
 * Command that applies one received machine state to team-base targets. It first checks the player
 * slot for the state's level, then deactivates the state in the ticker, then walks each leg group.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ProcessTeamCommand : IInjectableCommand<object>
{
	private MachineStateSerializer _data;

	[Inject]
	internal CubeDestructionEffects SquadService { private get; set; }

	[Inject]
	internal IZoneService ZoneService { private get; set; }

	[Inject]
	public DelayedEffectTicker TeamRoster { private get; set; }

	[Inject]
	public TargetLookupTable PlayerStateProvider { private get; set; }

	public ICommand Inject(object dependency)
	{
		_data = dependency as MachineStateSerializer;
		return this;
	}

	public void Execute()
	{
		if (!PlayerStateProvider.HasSlot(TargetType.Player, _data.Level))
			return;

		TeamRoster.Deactivate(_data, TargetType.TeamBase);

		for (int i = 0; i < _data.GetEntries().Count; i++)
		{
			LegGroup group = _data.GetEntries()[i];
			// Hits are applied only for groups that have legs, but the impact event is sent for
			// every group, empty ones included.
			if (group.legs.Count > 0)
				SquadService.ApplyHits(group.legs, _data.Level, _data.Timestamp, TargetType.TeamBase);

			ZoneService.SendImpactEvent(group.targetCode, group.teamId, false, group.positionCode, group.legCount, group.origin, group.isLocked, group.isActive, TargetType.TeamBase);
		}
	}
}
