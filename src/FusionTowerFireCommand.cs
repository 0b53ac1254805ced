/*
 * Takes a machine state payload, activates targeting against the fusion tower, and then sends a
 * fire event carrying that same payload.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class FusionTowerFireCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private MachineStateSerializer machineState;

	[Inject]
	public NetworkEventSender EventBus
	{
		private get;
		set;
	}

	[Inject]
	public FactoryRegistry TowerService
	{
		private get;
		set;
	}

	[Inject]
	public DelayedEffectTicker TargetingService
	{
		private get;
		set;
	}

	public ICommand Inject(object _)
	{
		// Any other payload type leaves null, which both calls in Execute then receive.
		machineState = _ as MachineStateSerializer;
		return this;
	}

	public void Execute()
	{
		// Targeting is activated locally before the network event goes out.
		TargetingService.Activate(machineState, TargetType.FusionTower);
		EventBus.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireAtFusionTower, machineState);
	}
}
