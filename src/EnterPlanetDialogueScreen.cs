/// <summary>
/// Screen for the mode-picker dialogue. It blocks, cannot be closed by the user, and keeps all
/// shortcuts on.
/// </summary>
internal sealed class EnterPlanetDialogueScreen : ScreenController, Svelto.ES.Legacy.IComponent
{
    private Mothership.EnterPlanetDialogue _dialogue;
    private System.Action _onShow;
    private GameModeAvailabilityChecker _battleOnlineStatus;
    private bra _classicModeStatus;
    private bkq _rankedModeStatus;
    private ask _pitModeStatus;
    private Svelto.ServiceLayer.IServiceRequestFactory _requestFactory;
    private ProfileLoader _stateProvider;

    public EnterPlanetDialogueScreen()
    {
        // Starting with an empty delegate lets _onShow() be called with no listeners.
        _onShow = delegate { };
    }

    /// <summary>
    /// Synchronized locks on this instance, so adding and removing callbacks from different threads
    /// cannot lose a handler.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddShowCallback(System.Action callback)
    {
        _onShow = (System.Action)global::System.Delegate.Combine(_onShow, callback);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveShowCallback(System.Action callback)
    {
        _onShow = (System.Action)global::System.Delegate.Remove(_onShow, callback);
    }

    /// <summary>
    /// Svelto injection sets these dependencies, and their getters are private to this screen.
    /// </summary>
    [Svelto.IoC.Inject]
    public GameModeAvailabilityChecker BattleOnlineStatus
    {
        private get
        {
            return _battleOnlineStatus;
        }
        set
        {
            _battleOnlineStatus = value;
        }
    }

    [Svelto.IoC.Inject]
    public bra ClassicModeStatus
    {
        private get
        {
            return _classicModeStatus;
        }
        set
        {
            _classicModeStatus = value;
        }
    }

    [Svelto.IoC.Inject]
    public bkq RankedModeStatus
    {
        private get
        {
            return _rankedModeStatus;
        }
        set
        {
            _rankedModeStatus = value;
        }
    }

    [Svelto.IoC.Inject]
    public ask PitModeStatus
    {
        private get
        {
            return _pitModeStatus;
        }
        set
        {
            _pitModeStatus = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        private get
        {
            return _requestFactory;
        }
        set
        {
            _requestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public ProfileLoader StateProvider
    {
        private get
        {
            return _stateProvider;
        }
        set
        {
            _stateProvider = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.EnterPlanetDialogue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsBlocking()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsCloseable()
    {
        return false;
    }

    /// <summary>
    /// Visibility is driven only through Show and Close.
    /// </summary>
    public void SetVisible(bool visible)
    {
    }

    /// <summary>
    /// A dialogue must be set before Show or Close, which use it directly. IsOpen also copes with
    /// one that is missing.
    /// </summary>
    public void SetDialogue(Mothership.EnterPlanetDialogue dialogue)
    {
        _dialogue = dialogue;
    }

    public bool IsOpen()
    {
        // The UnityEngine.Object comparison also treats a destroyed dialogue as null.
        if ((UnityEngine.Object)_dialogue == (UnityEngine.Object)null)
        {
            return false;
        }
        return _dialogue.IsActive();
    }

    public ActivationResult Show()
    {
        _dialogue.Show();
        // Every mode is first shown in a locked state, so nothing looks selectable before the real
        // states are read.
        _dialogue.SetBattleOnlineAvailability(GameModeAvailabilityState.MegabotCpuTooLow);
        _dialogue.SetClassicModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        _dialogue.SetPitModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        _dialogue.SetRankedModeAvailability(GameModeAvailabilityState.RankingTooLowLocked);
        // Show callbacks run before the refresh, so they see the locked placeholder states.
        _onShow();
        RefreshAvailability();
        return default(ActivationResult);
    }

    public bool Close()
    {
        _dialogue.Hide();
        return true;
    }

    private void RefreshAvailability()
    {
        // Each mode's real state comes from its own injected checker.
        _dialogue.SetBattleOnlineAvailability(BattleOnlineStatus.GetAvailabilityState());
        _dialogue.SetClassicModeAvailability(ClassicModeStatus.aaor());
        _dialogue.SetPitModeAvailability(PitModeStatus.sks());
        _dialogue.SetRankedModeAvailability(RankedModeStatus.yly());
    }
}
