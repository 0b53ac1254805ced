/*
 * Starts a countdown from the payload's remaining time, then calls the map service and then the UI
 * service, in that order.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InitializeSceneCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private ElementMessage message;

	[Inject]
	public CountdownTimer SceneService
	{
		private get;
		set;
	}

	[Inject]
	public IStateService MapService
	{
		private get;
		set;
	}

	[Inject]
	public CleanupService UiService
	{
		private get;
		set;
	}

	public ICommand Inject(object _)
	{
		message = _ as ElementMessage;
		return this;
	}

	public void Execute()
	{
		// The time is set before Start, so the timer begins from the payload's value.
		SceneService.SetRemainingTime(message.vns);
		SceneService.Start();
		MapService.elr();
		UiService.uho();
	}
}
