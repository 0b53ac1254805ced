internal sealed class PlayerXpGrantCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private bgl _resultData;
    private EffectsDispatcher _playerStatsService;
    private IPlayerLevelAdvancementController _levelAdvancementController;
    private GameplayRules _targetStateService;
    private awz _xpBonusProvider;
    private atr _xpRecordService;

    public PlayerXpGrantCommand()
    {
    }

    [Svelto.IoC.Inject]
    public EffectsDispatcher PlayerStatsService
    {
        get
        {
            return _playerStatsService;
        }
        set
        {
            _playerStatsService = value;
        }
    }

    [Svelto.IoC.Inject]
    public IPlayerLevelAdvancementController LevelAdvancementController
    {
        private get
        {
            return _levelAdvancementController;
        }
        set
        {
            _levelAdvancementController = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameplayRules TargetStateService
    {
        private get
        {
            return _targetStateService;
        }
        set
        {
            _targetStateService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal awz XpBonusProvider
    {
        private get
        {
            return _xpBonusProvider;
        }
        set
        {
            _xpBonusProvider = value;
        }
    }

    [Svelto.IoC.Inject]
    internal atr XpRecordService
    {
        private get
        {
            return _xpRecordService;
        }
        set
        {
            _xpRecordService = value;
        }
    }

    public Svelto.Command.ICommand Inject(object data)
    {
        _resultData = data as bgl;
        return this;
    }

    public void Execute()
    {
        // These stats are recorded for the player in the result regardless of the check below.
        PlayerStatsService.pzu(_resultData.xey(), _resultData.xfa(), _resultData.xfc());
        PlayerStatsService.pzu(_resultData.xey(), InGameStatId.Score, _resultData.xfe());
        // The record gets the base xfe value before any bonus.
        XpRecordService.szg(_resultData.xey(), _resultData.xfe());
        // XP is credited only when sck holds for this player.
        if (TargetStateService.IsLocalPlayer(TargetType.Player, _resultData.xey()))
        {
            uint gainedXp;
            gainedXp = _resultData.xfe();
            if (XpBonusProvider.ueh())
            {
                float num;
                // udz is a percentage, so 25 gives a factor of 1.25 and 100 XP becomes 125.
                // Math.Round rounds halves to even, so 10 × 1.25 = 12.5 becomes 12.
                num = 1f + XpBonusProvider.udz() * 0.01f;
                gainedXp = (uint)System.Math.Round(_resultData.xfe() * num);
            }
            LevelAdvancementController.UpdatePlayerXP(gainedXp);
        }
    }
}
