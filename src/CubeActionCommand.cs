/*
 * Receives an input state object and, when executed, calls Set on the injected ActionPresenter if
 * the state is down, or Unset otherwise.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class CubeActionCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
	private ConditionState _parsedMessage;

	private ActionPresenter _playerObjectAdapter;

	[Inject]
	internal ActionPresenter ActionHandler
	{
		get
		{
			return _playerObjectAdapter;
		}
		private set
		{
			_playerObjectAdapter = value;
		}
	}

	public ICommand Inject(object obj)
	{
		// Execute dereferences this field, so Inject must be given a ConditionState before Execute
		// runs.
		_parsedMessage = obj as ConditionState;
		return this;
	}

	public void Execute()
	{
		if (_parsedMessage.IsDown())
		{
			ActionHandler.Set();
		}
		else
		{
			ActionHandler.Unset();
		}
	}
}
