/*
 * Command that takes a PlayerDeathEvent, records a Player target value in the lookup table and
 * then hands the event to the player event sink.
 */
using Svelto.DataStructures;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;
using Rewired;

internal sealed class PlayerTargetCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	public ICommand Inject(object data)
	{
		this.deathEvent = (data as PlayerDeathEvent);
		return this;
	}

	public void Execute()
	{
		// The second value is double the first, so a poo of 5 passes 5 and 10. The table is
		// updated before jnd runs.
		this.targetService.SetValue(TargetType.Player, this.deathEvent.poo, this.deathEvent.poo * 2);
		this.rewardService.jnd(this.deathEvent);
	}

	[Inject]
	public PlayerEventSink RewardService
	{
		private get
		{
			return this.rewardService;
		}
		set
		{
			this.rewardService = value;
		}
	}

	[Inject]
	public TargetLookupTable TargetService
	{
		private get
		{
			return this.targetService;
		}
		set
		{
			this.targetService = value;
		}
	}

	private PlayerDeathEvent deathEvent;

	private PlayerEventSink rewardService;

	private TargetLookupTable targetService;
}
