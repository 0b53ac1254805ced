/// <summary>
/// Buffers nano beam hits by target type and beam updates as they arrive from a NanoBeamController,
/// then runs the matching commands in one batch when Flush is called. Hits for target types 0, 2
/// and 4 each go through the one shared MachineStateSerializer, which is loaded with that type's
/// hits just before that type's command runs. Beam updates reach their command through an ItemSink
/// that wraps the same list OnBeamUpdate fills. The commands are built only in
/// OnFrameworkInitialized, so Builder must already be injected by then, and Flush must not run
/// before it.
/// </summary>
internal sealed class CommandScheduler : Svelto.Context.IWaitForFrameworkInitialization {
    /// <summary>
    /// The same list instance is wrapped by beamUpdateSink, so whatever OnBeamUpdate adds is what
    /// the nano beam command reads through the sink during Flush.
    /// </summary>
    private Svelto.DataStructures.FasterList<BeamUpdateData> beamUpdates;
    private ItemSink beamUpdateSink;
    private NanoBeamFireCommand nanoBeamCommand;
    /// <summary>
    /// Keyed by the int value of TargetType; only keys 0, 2 and 4 are created, matching the keys of
    /// commandsByTarget one to one.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<PositionedSpawnData>> hitsByTarget;
    private MachineStateSerializer serializer;
    private System.Collections.Generic.Dictionary<int, Svelto.Command.ICommand> commandsByTarget;
    private CommandBuilder builder;
    public CommandScheduler() {
        beamUpdates = new Svelto.DataStructures.FasterList<BeamUpdateData>();
        beamUpdateSink = new ItemSink(beamUpdates);
        hitsByTarget = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<PositionedSpawnData>>();
        hitsByTarget.Add(0, new Svelto.DataStructures.FasterList<PositionedSpawnData>());
        hitsByTarget.Add(2, new Svelto.DataStructures.FasterList<PositionedSpawnData>());
        hitsByTarget.Add(4, new Svelto.DataStructures.FasterList<PositionedSpawnData>());
        // One serializer is injected into all three per-target commands, so its entries are reset
        // before each one executes.
        serializer = new MachineStateSerializer();
        commandsByTarget = new System.Collections.Generic.Dictionary<int, Svelto.Command.ICommand>();
    }
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized() {
        // Builder is an injected property, so it must be set before the framework reports
        // initialization; until this runs commandsByTarget is empty and nanoBeamCommand is null.
        nanoBeamCommand = Builder.Build<NanoBeamFireCommand>();
        nanoBeamCommand.Inject(beamUpdateSink);
        commandsByTarget.Add(0, Builder.Build<NanoBeamFireCommand2>().Inject(serializer));
        commandsByTarget.Add(2, Builder.Build<TeamBaseNanoBeamCommand>().Inject(serializer));
        commandsByTarget.Add(4, Builder.Build<FusionTowerFireCommand>().Inject(serializer));
    }
    [Svelto.IoC.Inject]
    internal CommandBuilder Builder {
        private get {
            return builder;
        }
        set {
            builder = value;
        }
    }
    public void RegisterListeners(NanoBeamController controller) {
        controller.AddBeamHitListener(new System.Action<PositionedSpawnData, TargetType>(OnBeamHit));
        controller.AddBeamUpdateListener(new System.Action<BeamUpdateData>(OnBeamUpdate));
    }
    public void UnregisterListeners(NanoBeamController controller) {
        // A new delegate over the same method and instance compares equal to the one added in
        // RegisterListeners, so it matches the registered listener.
        controller.RemoveBeamUpdateListener(new System.Action<BeamUpdateData>(OnBeamUpdate));
        controller.RemoveBeamHitListener(new System.Action<PositionedSpawnData, TargetType>(OnBeamHit));
    }
    private void OnBeamHit(PositionedSpawnData hit, TargetType targetType) {
        // Any TargetType whose int value is not 0, 2 or 4 is not a key, so the dictionary indexer
        // throws KeyNotFoundException.
        hitsByTarget[(int)targetType].Add(hit);
    }
    private void OnBeamUpdate(BeamUpdateData update) {
        beamUpdates.Add(update);
    }
    public void Flush() {
        ExecutePendingCommands();
    }
    private void ExecutePendingCommands() {
        if (hitsByTarget[0].Count > 0) {
            // The serializer receives this list itself, and Clear runs only after Execute returns,
            // so the hits stay in place for the whole command.
            serializer.SetEntries(hitsByTarget[0]);
            commandsByTarget[0].Execute();
            hitsByTarget[0].Clear();
        }
        if (hitsByTarget[2].Count > 0) {
            serializer.SetEntries(hitsByTarget[2]);
            commandsByTarget[2].Execute();
            hitsByTarget[2].Clear();
        }
        if (hitsByTarget[4].Count > 0) {
            serializer.SetEntries(hitsByTarget[4]);
            commandsByTarget[4].Execute();
            hitsByTarget[4].Clear();
        }
        // Beam updates run after all hit commands; with nothing buffered no command runs at all.
        if (beamUpdates.Count > 0) {
            nanoBeamCommand.Execute();
            beamUpdates.Clear();
        }
    }
}
