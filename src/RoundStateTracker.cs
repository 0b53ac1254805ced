/// <summary>
/// Tracks player and opponent scores in the current round and reports the player's share as a
/// percentage to the log and analytics. It subscribes to destruction and broadcast events once
/// dependencies are injected and unsubscribes on framework destruction. On initialization it asks
/// the service layer for round info, and until that answer arrives the round and total counts stay
/// 0, which holds back any report. A failed request is only logged.
/// </summary>
internal sealed class RoundStateTracker : Svelto.IoC.IInjectionListener, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization {
    private int playerScore;
    private int opponentScore;
    private int currentRound;
    private int totalRounds;
    private CubeDestructionService eventHub;
    private GameplayRules targets;
    private BroadcastHub broadcasts;
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
    /// <summary>
    /// Static so every instance reuses the one delegate over the static OnRoundRequestFailed.
    /// </summary>
    private static System.Action<Svelto.ServiceLayer.ServiceBehaviour> failureHandler;
    public RoundStateTracker() {
    }
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized() {
        // Reset to 0 so ReportRoundProgress sends nothing until OnRoundInfoReceived sets the real
        // counts.
        currentRound = 0;
        totalRounds = 0;
        RoundRequest request = RequestFactory.Create<RoundRequest>();
        request.__n099bd89f99c2982e44aecdf5();
        System.Action<Quad> onSuccess = new System.Action<Quad>(OnRoundInfoReceived);
        if (failureHandler == null) {
            failureHandler = new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnRoundRequestFailed);
        }
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Quad>(onSuccess, failureHandler));
        request.Execute();
    }
    void Svelto.IoC.IInjectionListener.OnDependenciesInjected() {
        // Subscribing here requires EventHub and Broadcasts to be set already, since this runs
        // after injection.
        EventHub.kyh(new System.Action(OnOpponentScored));
        EventHub.kxt(new System.Action<int, int>(OnDestructionEvent));
        Broadcasts.ext(new System.Action<bool>(ReportRoundProgress));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        // New delegates over the same methods and instance compare equal to the ones added at
        // injection.
        EventHub.kyi(new System.Action(OnOpponentScored));
        EventHub.kxu(new System.Action<int, int>(OnDestructionEvent));
        Broadcasts.exu(new System.Action<bool>(ReportRoundProgress));
    }
    [Svelto.IoC.Inject]
    internal CubeDestructionService EventHub {
        private get {
            return eventHub;
        }
        set {
            eventHub = value;
        }
    }
    [Svelto.IoC.Inject]
    internal GameplayRules Targets {
        private get {
            return targets;
        }
        set {
            targets = value;
        }
    }
    [Svelto.IoC.Inject]
    internal BroadcastHub Broadcasts {
        private get {
            return broadcasts;
        }
        set {
            broadcasts = value;
        }
    }
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory {
        private get {
            return requestFactory;
        }
        set {
            requestFactory = value;
        }
    }
    public void ReportRoundProgress(bool ignored) {
        // Example: scores 3 to 1 give 3 / 4 * 100 = 75; 0 to 0 gives 50; 0 against any opponent
        // score gives 0.
        int progress = 100;
        if (playerScore == 0) {
            if (opponentScore == 0) {
                progress = 50;
            } else {
                progress = 0;
            }
        } else {
            float total = playerScore + opponentScore;
            progress = UnityEngine.Mathf.RoundToInt(playerScore / total * 100f);
        }
        // Reports only while the next round number is within the total; example: round 0 of 3
        // reports as round 1.
        if (currentRound + 1 <= totalRounds) {
            GameModeType mode = GameFlags.abpb();
            string modeName = mode.ToString();
            Utility.Console.Log(StringDecoder.GetString(-1602749008) + modeName + StringDecoder.GetString(-1602803437) + (currentRound + 1) + StringDecoder.GetString(-1602803437) + progress);
            Analytics.qew(modeName, currentRound + 1, progress);
        }
    }
    private void OnOpponentScored() {
        opponentScore++;
    }
    private void OnDestructionEvent(int firstId, int secondId) {
        // A local player match on the second id counts for the player; only when that fails is the
        // first id checked, counting for the opponent.
        if (Targets.IsLocalPlayer(TargetType.Player, secondId)) {
            playerScore++;
        } else if (Targets.IsLocalPlayer(TargetType.Player, firstId)) {
            opponentScore++;
        }
    }
    private void OnRoundInfoReceived(Quad info) {
        // Only the first and third fields of the Quad are used, as the current round and the
        // total.
        currentRound = info.First;
        totalRounds = info.Third;
    }
    private static void OnRoundRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        RemoteLogger.LogErrorWithData(StringDecoder.GetString(-1602748940), StringDecoder.GetString(-1602748897), null, null);
        Utility.Console.LogWarning(StringDecoder.GetString(-1602748815));
    }
}
