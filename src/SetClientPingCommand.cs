using Svelto.Command;
using Svelto.IoC;

internal sealed class SetClientPingCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	public SetClientPingCommand()
	{
	}

	public ICommand Inject(object value)
	{
		// A value that is not a MachineStatus becomes null, and Execute would then throw on
		// value.Variant.
		this.value = (value as MachineStatus);
		return this;
	}

	[Inject]
	public NetworkEventDispatcher Network { private get; set; }
	
	/// <summary>
	/// Inject must run before Execute, and Network must already be injected.
	/// </summary>
	public void Execute()
	{
		this.Network.SendPayloadToPlayer(NetworkEvents.NetworkEvent.SetClientPing, this.value.Variant, this.value);
	}
	
	private MachineStatus value;
}
