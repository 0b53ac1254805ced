/*
 * Takes a CommandPayload through Inject, then on Execute turns its tag and money change into a
 * BuildRequest (amount 1, Shark tier) and runs a BuildCommand built by the injected
 * CommandBuilder.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class BuildAndExecuteCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private CommandPayload _payload;

    [Inject]
    public CommandBuilder CommandFactory { private get; set; }

    public ICommand Inject(object data)
    {
        // Inject must receive a CommandPayload before Execute, because Execute reads _payload
        // without a null check.
        _payload = data as CommandPayload;
        return this;
    }

    public void Execute()
    {
        BuildRequest buildRequest = new BuildRequest(_payload.Tag, _payload.GetMoneyChange(), 1u, BuildTier.Shark);
        CommandFactory.Build<BuildCommand>().Inject(ref buildRequest).Execute();
    }
}
