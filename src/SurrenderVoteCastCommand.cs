/*
 * Command that wraps the injected bool in a VoteCastEvent and sends it as a SurrenderVoteCast
 * network event through the injected sender.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class SurrenderVoteCastCommand : IInjectableCommand<bool>, ICommand
{
	public ICommand Inject(bool dataPassPackage)
	{
		// Without a call to Inject, the vote sent is false, the field's default.
		this.vote = dataPassPackage;
		return this;
	}

	public void Execute()
	{
		VoteCastEvent obj = new VoteCastEvent(this.vote);
		this.Dispatcher.SendEvent(NetworkEvents.NetworkEvent.SurrenderVoteCast, obj);
	}

	[Inject]
	internal NetworkEventSender Dispatcher
	{
		private get
		{
			return this.dispatcher;
		}
		set
		{
			this.dispatcher = value;
		}
	}

	private bool vote;

	private NetworkEventSender dispatcher;
}
