/*
 * Command that turns a CommandPayload into a BuildRequest and runs a freshly built BuildCommand
 * with it.
 */
using UnityEngine;
using Rewired;
using Svelto.Command;
using Svelto.IoC;

internal sealed class BuildRequestCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	public ICommand Inject(object data)
	{
		// The as cast leaves payload null for any other data type, and Execute then fails on its
		// first access.
		this.payload = (data as CommandPayload);
		return this;
	}

	public void Execute()
	{
		BuildRequest data = new BuildRequest(this.payload.Tag, this.payload.GetMoneyChange(), 1u, BuildTier.FallDamage);
		this.Factory.Build<BuildCommand>().Inject(ref data).Execute();
	}

	[Inject]
	public CommandBuilder Factory
	{
		private get
		{
			return this.factory;
		}
		set
		{
			this.factory = value;
		}
	}

	private CommandPayload payload;

	private CommandBuilder factory;
}
