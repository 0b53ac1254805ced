/// <summary>
/// Command that takes a TeamBaseData through Inject and, when the rules accept its vsf value for a
/// player slot, deactivates it in the delayed effect ticker, applies its hits, and fires the team
/// base weapon event. Inject must run before Execute.
/// </summary>
internal sealed class TeamBaseCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
    private TeamBaseData baseData;
    private CubeDestructionEffects baseUpdater;
    private IZoneService baseEvents;
    private DelayedEffectTicker baseLookup;
    private TargetLookupTable rules;
    public TeamBaseCommand() {
    }
    [Svelto.IoC.Inject]
    public CubeDestructionEffects BaseUpdater {
        private get {
            return baseUpdater;
        }
        set {
            baseUpdater = value;
        }
    }
    [Svelto.IoC.Inject]
    public IZoneService BaseEvents {
        private get {
            return baseEvents;
        }
        set {
            baseEvents = value;
        }
    }
    [Svelto.IoC.Inject]
    public DelayedEffectTicker BaseLookup {
        private get {
            return baseLookup;
        }
        set {
            baseLookup = value;
        }
    }
    [Svelto.IoC.Inject]
    public TargetLookupTable Rules {
        private get {
            return rules;
        }
        set {
            rules = value;
        }
    }
    public Svelto.Command.ICommand Inject(object dependency) {
        // The "as" cast leaves baseData null for any other object type.
        baseData = dependency as TeamBaseData;
        return this;
    }
    public void Execute() {
        // Nothing happens unless the rules have a player slot for baseData.vsf.
        if (!Rules.HasSlot(TargetType.Player, baseData.vsf)) {
            return;
        }
        // Deactivation runs before the hits are applied and the weapon event fires.
        BaseLookup.Deactivate(baseData, TargetType.TeamBase);
        BaseUpdater.ApplyHits(baseData.vsj, baseData.vsf, baseData.vsl(), TargetType.TeamBase);
        // Uses the first element of baseData.vsj, so that collection must hold at least one entry.
        BaseEvents.FireWeapon(TargetType.TeamBase, baseData.vsj[0], false, baseData.vsg, baseData.vsf, baseData.vsh, baseData.vsi);
    }
}
