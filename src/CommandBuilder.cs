using System;
using Svelto.IoC;

/// <summary>
/// Builds commands through the container, so their [Inject] properties are filled before they
/// run. A command asked for by its interface is the one bound to that interface.
/// </summary>
internal sealed class CommandBuilder
{
    [Inject]
    public IContainer Container { private get; set; }

    public T Build<T>()
    {
        if (typeof(T).IsInterface)
            return Container.Build<T>();

        T command = (T)Activator.CreateInstance(typeof(T), true);
        Container.Inject(command);
        return command;
    }
}
