using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Tells the local lock-on notifier that a shooter has locked onto a target.
/// </summary>
internal sealed class SetPlayerLockAlertCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    public SetPlayerLockAlertCommand()
    {
    }

    [Inject]
    public LockOnNotifierEngine LockOnNotifier
    {
        private get
        {
            return this.lockOnNotifier;
        }

        set
        {
            this.lockOnNotifier = value;
        }
    }

    /// <summary>
    /// If the argument is not LockOnData, the field becomes null and Execute throws.
    /// </summary>
    public ICommand Inject(object A_0)
    {
        this.lockOnData = (A_0 as LockOnData);
        return this;
    }

    public void Execute()
    {
        this.LockOnNotifier.SetPlayerLockAlert(this.lockOnData.ShooterId, this.lockOnData.TargetId, this.lockOnData.LockState);
    }

    private LockOnData lockOnData;

    private LockOnNotifierEngine lockOnNotifier;
}
