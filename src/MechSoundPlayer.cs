/// <summary>
/// Plays a mech's leg sounds through the Fabric EventManager, attached to a child object that
/// follows the leg nearest the main camera. Each frame UpdateLegs merges the state of all legs with
/// a transform into five flags and an average tier, which SnapTier rounds to one of the tier keys
/// 1, 5, 9 or 11. ApplyStates then compares each flag with its value from the last call: loops and
/// the toggle react to both rising and falling edges, and the two triggers play only on a rising
/// edge. Walk and run steps are posted separately by PlayWalkStep and PlayRunStep on the stepping
/// leg itself.
/// </summary>
internal sealed class MechSoundPlayer {
    /// <summary>
    /// All ten event tables use the keys 1, 5, 9 and 11, the values SnapTier produces for tiers
    /// above 0.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, string> idleEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> walkStepEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> runStepEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> movementLoopEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> firstTriggerEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> secondTriggerEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> secondaryLoopStartEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> secondaryLoopEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> toggleOnEvents;
    private static readonly System.Collections.Generic.Dictionary<int, string> toggleOffEvents;
    private UnityEngine.Transform soundAnchor;
    private UnityEngine.Transform cameraTransform;
    private string activeMovementLoop;
    private string activeSecondaryLoop;
    private bool movementLoopActive;
    private bool firstTriggerActive;
    private bool secondTriggerActive;
    private bool secondaryLoopActive;
    private bool toggleActive;
    /// <summary>
    /// Starts at -1 so the loops cannot start before UpdateLegs has seen at least one leg.
    /// </summary>
    private int tier = -1;
    /// <summary>
    /// Holds the leg graphics value of the last step posted, across all legs, so the same value
    /// does not post a step twice in a row.
    /// </summary>
    private int lastStepId = -1;
    public MechSoundPlayer(UnityEngine.GameObject owner) {
        // The anchor is parented to the owner at local zero, then moved in UpdateLegs to the leg
        // nearest the camera, so loop and trigger sounds come from that spot.
        UnityEngine.GameObject anchor = new UnityEngine.GameObject(StringDecoder.GetString(-1602750052));
        soundAnchor = anchor.transform;
        soundAnchor.parent = owner.transform;
        soundAnchor.localPosition = UnityEngine.Vector3.zero;
        soundAnchor.localRotation = UnityEngine.Quaternion.identity;
        // The main camera's transform is cached once here, so a camera switched later is not
        // followed.
        cameraTransform = UnityEngine.Camera.main.transform;
    }
    static MechSoundPlayer() {
        System.Collections.Generic.Dictionary<int, string> events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602877772));
        events.Add(5, StringDecoder.GetString(-1602877783));
        events.Add(9, StringDecoder.GetString(-1602877750));
        events.Add(11, StringDecoder.GetString(-1602877713));
        idleEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602877696));
        events.Add(5, StringDecoder.GetString(-1602877660));
        events.Add(9, StringDecoder.GetString(-1602877608));
        events.Add(11, StringDecoder.GetString(-1602877572));
        walkStepEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602877552));
        events.Add(5, StringDecoder.GetString(-1602877506));
        events.Add(9, StringDecoder.GetString(-1602877476));
        events.Add(11, StringDecoder.GetString(-1602877446));
        runStepEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879464));
        events.Add(5, StringDecoder.GetString(-1602879437));
        events.Add(9, StringDecoder.GetString(-1602879446));
        events.Add(11, StringDecoder.GetString(-1602879419));
        movementLoopEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879364));
        events.Add(5, StringDecoder.GetString(-1602879337));
        events.Add(9, StringDecoder.GetString(-1602879346));
        events.Add(11, StringDecoder.GetString(-1602879303));
        firstTriggerEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879280));
        events.Add(5, StringDecoder.GetString(-1602879285));
        events.Add(9, StringDecoder.GetString(-1602879262));
        events.Add(11, StringDecoder.GetString(-1602879203));
        secondTriggerEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879180));
        events.Add(5, StringDecoder.GetString(-1602879188));
        events.Add(9, StringDecoder.GetString(-1602879164));
        events.Add(11, StringDecoder.GetString(-1602879108));
        secondaryLoopStartEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879084));
        events.Add(5, StringDecoder.GetString(-1602879095));
        events.Add(9, StringDecoder.GetString(-1602879062));
        events.Add(11, StringDecoder.GetString(-1602879025));
        secondaryLoopEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602879008));
        events.Add(5, StringDecoder.GetString(-1602878951));
        events.Add(9, StringDecoder.GetString(-1602878914));
        events.Add(11, StringDecoder.GetString(-1602878889));
        toggleOnEvents = events;
        events = new System.Collections.Generic.Dictionary<int, string>();
        events.Add(1, StringDecoder.GetString(-1602878900));
        events.Add(5, StringDecoder.GetString(-1602878877));
        events.Add(9, StringDecoder.GetString(-1602878842));
        events.Add(11, StringDecoder.GetString(-1602878787));
        toggleOffEvents = events;
    }
    public void StopLoops() {
        // With no EventManager instance both loops are left as they are, since stopping them would
        // post through a null instance.
        if (Fabric.EventManager.Instance != null) {
            StopMovementLoop();
            StopSecondaryLoop();
        }
    }
    public void PlayIdle(UnityEngine.GameObject target) {
        Fabric.EventManager.Instance.PostEvent(idleEvents[tier], Fabric.EventAction.PlaySound, (object)null, target);
    }
    public void PlayWalkStep(Simulation.CubeMechLeg leg, int stepCount, int stepPhase) {
        PlayStep(leg, walkStepEvents[tier], stepCount, stepPhase);
    }
    public void PlayRunStep(Simulation.CubeMechLeg leg, int stepCount, int stepPhase) {
        PlayStep(leg, runStepEvents[tier], stepCount, stepPhase);
    }
    private void PlayStep(Simulation.CubeMechLeg leg, string eventName, int stepCount, int stepPhase) {
        // "&&" binds tighter than "||": phase 1 always posts a step, and otherwise there must be
        // at least one step and a leg graphics value different from the last one posted.
        if (stepPhase == 1 || stepCount >= 1 && leg.legGraphics.tjz != lastStepId) {
            Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.PlaySound, (object)null, leg.gameObject);
            lastStepId = leg.legGraphics.tjz;
        }
    }
    private void StartMovementLoop() {
        StopMovementLoop();
        // A tier below 0 means no tier has been computed yet, so no loop starts and
        // activeMovementLoop stays null.
        if (tier >= 0) {
            activeMovementLoop = movementLoopEvents[tier];
            // The idle event is posted before the loop on the same anchor, as it is before each
            // trigger.
            PlayIdle(soundAnchor.gameObject);
            Fabric.EventManager.Instance.PostEvent(activeMovementLoop, Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
        }
    }
    private void StopMovementLoop() {
        // A null name means no loop is running, which makes repeated stops harmless.
        if (activeMovementLoop != null) {
            PlayIdle(soundAnchor.gameObject);
            Fabric.EventManager.Instance.PostEvent(activeMovementLoop, Fabric.EventAction.StopSound, (object)null, soundAnchor.gameObject);
            activeMovementLoop = null;
        }
    }
    private void PlayFirstTrigger() {
        PlayIdle(soundAnchor.gameObject);
        Fabric.EventManager.Instance.PostEvent(firstTriggerEvents[tier], Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
    }
    private void PlaySecondTrigger() {
        PlayIdle(soundAnchor.gameObject);
        Fabric.EventManager.Instance.PostEvent(secondTriggerEvents[tier], Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
    }
    private void PlayToggleOn() {
        Fabric.EventManager.Instance.PostEvent(toggleOnEvents[tier], Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
    }
    private void PlayToggleOff() {
        Fabric.EventManager.Instance.PostEvent(toggleOffEvents[tier], Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
    }
    private void StartSecondaryLoop() {
        StopSecondaryLoop();
        if (tier >= 0) {
            // The loop name is stored first so StopSecondaryLoop can stop exactly this event; the
            // start event is posted after the loop itself.
            activeSecondaryLoop = secondaryLoopEvents[tier];
            Fabric.EventManager.Instance.PostEvent(activeSecondaryLoop, Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
            Fabric.EventManager.Instance.PostEvent(secondaryLoopStartEvents[tier], Fabric.EventAction.PlaySound, (object)null, soundAnchor.gameObject);
        }
    }
    private void StopSecondaryLoop() {
        if (activeSecondaryLoop != null) {
            Fabric.EventManager.Instance.PostEvent(activeSecondaryLoop, Fabric.EventAction.StopSound, (object)null, soundAnchor.gameObject);
            activeSecondaryLoop = null;
        }
    }
    public void UpdateLegs(Svelto.DataStructures.FasterList<Simulation.CubeMechLeg> legs) {
        Simulation.CubeMechLeg leg;
        LegData legData;
        bool moving, secondaryLoop;
        int i;
        bool firstTrigger, secondTrigger, toggle;
        float tierSum;
        int legCount;
        Simulation.CubeMechLeg closestLeg;
        LegGraphics graphics;
        float closestDistance, distance;
        UnityEngine.Vector3 cameraPosition = cameraTransform.position;
        moving = false;
        firstTrigger = false;
        secondTrigger = false;
        secondaryLoop = false;
        toggle = false;
        tierSum = 0f;
        legCount = 0;
        closestDistance = float.MaxValue;
        closestLeg = null;
        for (i = 0; i < legs.Count; i++) {
            leg = legs[i];
            legData = leg.legData;
            graphics = leg.legGraphics;
            // Legs without a transform add no flags, tier or distance, and are not counted in the
            // average.
            if (leg.T == null) {
                continue;
            }
            // A leg counts as moving when its leg data flag ole is false, or when it is stepping
            // and has not landed.
            moving |= !legData.ole || graphics.isStepping && !graphics.hasLanded;
            firstTrigger |= legData.old;
            secondTrigger |= legData.olz() && graphics.tjw;
            secondaryLoop |= legData.oll;
            toggle |= legData.oln;
            tierSum += leg.tier;
            legCount++;
            // Squared distance is enough to pick the nearest leg and avoids a square root.
            distance = (leg.T.position - cameraPosition).sqrMagnitude;
            if (distance < closestDistance) {
                closestDistance = distance;
                closestLeg = leg;
            }
        }
        // With no legs the last tier is kept, so a running loop can still be stopped.
        if (legCount > 0) {
            // Example: leg tiers 5, 6 and 8 average 6.33, which rounds to 6 and SnapTier turns
            // into 5.
            tier = UnityEngine.Mathf.RoundToInt(tierSum / legCount);
            SnapTier();
        }
        if (closestLeg != null) {
            // The anchor is moved to the nearest leg each frame, so the loops follow it.
            soundAnchor.position = closestLeg.position;
        }
        // An empty leg list forces both loops off so they are stopped.
        if (legs.Count == 0) {
            moving = false;
            secondaryLoop = false;
        }
        ApplyStates(moving, firstTrigger, secondTrigger, secondaryLoop, toggle);
    }
    private void ApplyStates(bool moving, bool firstTrigger, bool secondTrigger, bool secondaryLoop, bool toggle) {
        // An active first trigger stops the movement loop for that frame.
        if (firstTrigger) {
            moving = false;
        }
        // The movement loop is updated before the first trigger, so on the same frame its stop is
        // posted before the trigger sound.
        UpdateMovementLoop(moving);
        UpdateFirstTrigger(firstTrigger);
        UpdateSecondTrigger(secondTrigger);
        UpdateSecondaryLoop(secondaryLoop);
        UpdateToggle(toggle);
    }
    private void UpdateMovementLoop(bool active) {
        // Start and stop only run on a change of state; holding the same state across frames posts
        // nothing.
        if (!movementLoopActive && active) {
            movementLoopActive = active;
            StartMovementLoop();
        } else if (movementLoopActive && !active) {
            movementLoopActive = active;
            StopMovementLoop();
        }
        movementLoopActive = active;
    }
    private void UpdateFirstTrigger(bool active) {
        // Plays only on a rising edge; a falling edge only clears the stored state.
        if (!firstTriggerActive && active) {
            firstTriggerActive = active;
            PlayFirstTrigger();
        }
        firstTriggerActive = active;
    }
    private void UpdateSecondTrigger(bool active) {
        // Same rising-edge rule as UpdateFirstTrigger.
        if (!secondTriggerActive && active) {
            secondTriggerActive = active;
            PlaySecondTrigger();
        }
        secondTriggerActive = active;
    }
    private void UpdateSecondaryLoop(bool active) {
        // Like the movement loop, this starts on a rising edge and stops on a falling one.
        if (!secondaryLoopActive && active) {
            secondaryLoopActive = active;
            StartSecondaryLoop();
        } else if (secondaryLoopActive && !active) {
            secondaryLoopActive = active;
            StopSecondaryLoop();
        }
        secondaryLoopActive = active;
    }
    private void UpdateToggle(bool active) {
        // Unlike the triggers, the toggle also plays a sound on its falling edge.
        if (!toggleActive && active) {
            toggleActive = active;
            PlayToggleOn();
        } else if (toggleActive && !active) {
            toggleActive = active;
            PlayToggleOff();
        }
        toggleActive = active;
    }
    private void SnapTier() {
        // Example: 3 becomes 1, 7 becomes 5, 10 becomes 9, 14 becomes 11; a tier of 0 or below is
        // left unchanged.
        if (tier >= 1 && tier <= 4) {
            tier = 1;
        } else if (tier >= 5 && tier <= 8) {
            tier = 5;
        } else if (tier >= 9 && tier <= 10) {
            tier = 9;
        } else if (tier > 10) {
            tier = 11;
        }
    }
}
