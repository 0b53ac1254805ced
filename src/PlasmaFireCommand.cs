using Svelto.Command;

/// <summary>
/// Fires a plasma cannon the machine's weapon manager allowed to fire.
/// </summary>
internal sealed class PlasmaFireCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private PlasmaCannonWeapon _weapon;

    public ICommand Inject(object weapon)
    {
        _weapon = weapon as PlasmaCannonWeapon;
        return this;
    }

    public void Execute()
    {
        _weapon.FireShot();
    }
}
