/*
 * Command that takes a value from a ByteValueData dependency and passes it to a newly built
 * MatchBuilder; Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class BuildMatchCommand : IInjectableCommand<object>
{
	private int _value;

	[Inject]
	internal CommandBuilder MatchBuilderFactory { private get; set; }

	public ICommand Inject(object dependency)
	{
		_value = (dependency as ByteValueData).GetValue();
		return this;
	}

	public void Execute()
	{
		MatchBuilder builder = MatchBuilderFactory.Build<MatchBuilder>();
		builder.Inject(_value).Execute();
	}
}
