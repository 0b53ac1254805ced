using UnityEngine;
using Svelto.Command;

/// <summary>
/// Forwards the command carried by injected CubeCommandData to the handler. Data of any other type
/// leaves the field null.
/// </summary>
internal sealed class ServiceDispatchCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	public ServiceDispatchCommand()
	{
	}

	[Svelto.IoC.Inject]
	public ICubeCommandHandler Dispatcher
	{
		private get
		{
			return dispatcher;
		}

		set
		{
			dispatcher = value;
		}
	}

	public ICommand Inject(object data)
	{
		commandData = data as CubeCommandData;

		return this;
	}

	public void Execute()
	{
		Dispatcher.Dispatch(commandData.Id);
	}

	private CubeCommandData commandData;
	private ICubeCommandHandler dispatcher;
}
