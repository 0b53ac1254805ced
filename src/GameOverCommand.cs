/// <summary>
/// Command that takes an ElementMessage through Inject, then on Execute sets the round timer's
/// remaining time from that message, starts it, and calls the injected state and cleanup services.
/// Inject must run before Execute, because Execute reads the stored message.
/// </summary>
internal sealed class GameOverCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
    private ElementMessage message;
    private CountdownTimer roundSystem;
    private IStateService sessionState;
    private CleanupService cleanup;
    public GameOverCommand() {
    }
    [Svelto.IoC.Inject]
    public CountdownTimer RoundSystem {
        private get {
            return roundSystem;
        }
        set {
            roundSystem = value;
        }
    }
    [Svelto.IoC.Inject]
    public IStateService SessionState {
        private get {
            return sessionState;
        }
        set {
            sessionState = value;
        }
    }
    [Svelto.IoC.Inject]
    public CleanupService Cleanup {
        private get {
            return cleanup;
        }
        set {
            cleanup = value;
        }
    }
    public Svelto.Command.ICommand Inject(object dependency) {
        // The "as" cast leaves message null for any other object type, and Execute then throws
        // when it reads message.vns.
        message = dependency as ElementMessage;
        return this;
    }
    public void Execute() {
        // The remaining time is set before Start, so the timer starts from the value in the
        // message.
        RoundSystem.SetRemainingTime(message.vns);
        RoundSystem.Start();
        SessionState.elr();
        Cleanup.uho();
    }
}
