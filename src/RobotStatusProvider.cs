/// <summary>
/// Builds a new GameModeState from the injected session store, robot data and preferences. All
/// three properties must be injected before BuildStatus is called, since it reads each of them.
/// </summary>
internal sealed class RobotStatusProvider {
    private Preferences preferences;
    private SessionStore session;
    private Mothership.RoboData robotData;
    public RobotStatusProvider() {
    }
    [Svelto.IoC.Inject]
    public Preferences Preferences {
        private get {
            return preferences;
        }
        set {
            preferences = value;
        }
    }
    [Svelto.IoC.Inject]
    public SessionStore Session {
        private get {
            return session;
        }
        set {
            session = value;
        }
    }
    [Svelto.IoC.Inject]
    public Mothership.RoboData RobotData {
        private get {
            return robotData;
        }
        set {
            robotData = value;
        }
    }
    public GameModeState BuildStatus() {
        GameModeState status = new GameModeState();
        bool firstFlag, secondFlag;
        // Of the two flags this call returns, only the second is stored, in hiw.
        Session.__nedce15c7672d6cc9ed257ece(out firstFlag, out secondFlag);
        status.hiw = secondFlag;
        status.hiu = Session.__n8f2c732a5c60d12af00a9208();
        // Level and rank are written straight into the status fields through out parameters.
        RobotData.GetLevel(out status.hix);
        RobotData.GetRank(out status.hiy);
        status.hiv = Preferences.ksb();
        return status;
    }
}
