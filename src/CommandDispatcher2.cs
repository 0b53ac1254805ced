using System;
using System.Collections.Generic;

/// <summary>
/// The commands of the machine's cubes by grid cell: dispatching a cell runs what its cube
/// registered; a cell with nothing registered does nothing.
/// </summary>
internal sealed class CommandDispatcher2 : ICubeCommandHandler
{
    private readonly Dictionary<Byte3, Action> _commands = new Dictionary<Byte3, Action>();

    public void Register(Byte3 cell, Action command)
    {
        _commands[cell] = command;
    }

    public void Dispatch(Byte3 cell)
    {
        Action command;
        if (_commands.TryGetValue(cell, out command))
            command();
    }
}
