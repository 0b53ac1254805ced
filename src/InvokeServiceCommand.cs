/*
 * Command whose execution calls fje on the GameService supplied by property injection.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InvokeServiceCommand : ICommand
{
	public void Execute()
	{
		this.Service.fje();
	}

	[Inject]
	internal GameService Service
	{
		private get
		{
			return this.service;
		}
		set
		{
			this.service = value;
		}
	}

	private GameService service;
}
