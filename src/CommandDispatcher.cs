using System;
using System.Collections.Generic;
using Svelto.Command;

/// <summary>
/// Runs the commands registered for a network event. A command that takes data of the dispatched
/// data's type (IInjectableCommand of it) is handed the data first.
/// </summary>
internal sealed class CommandDispatcher
{
    private readonly Dictionary<NetworkEvents.NetworkEvent, List<ICommand>> _commands = new Dictionary<NetworkEvents.NetworkEvent, List<ICommand>>();

    public void Register(NetworkEvents.NetworkEvent networkEvent, ICommand command)
    {
        List<ICommand> commands;
        if (!_commands.TryGetValue(networkEvent, out commands))
        {
            commands = new List<ICommand>();
            _commands.Add(networkEvent, commands);
        }
        commands.Add(command);
    }

    public void Dispatch(NetworkEvents.NetworkEvent networkEvent, object data)
    {
        List<ICommand> commands;
        if (!_commands.TryGetValue(networkEvent, out commands))
            return;
        // Iterates a copy, so a command that registers another for this event while running leaves
        // the loop intact; the new one runs from the next dispatch.
        foreach (ICommand command in commands.ToArray())
            Inject(command, data).Execute();
    }

    private static ICommand Inject(ICommand command, object data)
    {
        foreach (Type contract in command.GetType().GetInterfaces())
        {
            // The first interface whose type argument accepts the data wins; null data matches
            // none, so the command then runs without injection.
            if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(IInjectableCommand<>)
                && contract.GetGenericArguments()[0].IsInstanceOfType(data))
            {
                return (ICommand)contract.GetMethod("Inject").Invoke(command, new[] { data });
            }
        }
        return command;
    }
}
