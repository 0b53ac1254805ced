/*
 * Holds four lobby-side helpers that share no state. ConnectionStatusHandler turns connection
 * callbacks into log lines and events on the dispatcher passed to its constructor.
 * TargetLookupTable keeps, per TargetType, which group object each damagable ID belongs to, the
 * reverse group-to-members lists, a backup of memberships that survives group removal, and a
 * per-ID integer value. LeagueBadgeTracker counts league-badge cubes through create and destroy
 * events on the injected bus, once the framework reports it is initialised. GhostCubeEvents is a
 * small multicast event holder with locked subscription and unlocked raising.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forwards each connection callback to the shared dispatcher after logging it with the current
/// connection and receiver context, so listeners never talk to the connection layer directly.
/// </summary>
internal sealed class ConnectionStatusHandler : IConnectionStatusHandlerClient
{
    private NetworkEventDispatcher2 _dispatcher;

    public ConnectionStatusHandler(NetworkEventDispatcher2 dispatcher)
    {
        this._dispatcher = dispatcher;
    }

    public void OnConnectionFailed(string error)
    {
        Utility.Console.Log(StringDecoder.GetString(-1602768079) + error + StringDecoder.GetString(-1602810258) + ImpactContext.Connection + StringDecoder.GetString(-1602810258) + ImpactContext.Receiver);
        // The error text goes along as the event argument so listeners can show or log the reason;
        // the other two callbacks dispatch with no argument.
        _dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnFailedToConnectToServer, error);
    }

    public void OnConnectionLost()
    {
        Utility.Console.Log(StringDecoder.GetString(-1602768063) + ImpactContext.Connection + StringDecoder.GetString(-1602810258) + ImpactContext.Receiver);
        _dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectionLost);
    }

    public void OnDisconnected()
    {
        Utility.Console.Log(StringDecoder.GetString(-1602768022) + ImpactContext.Connection + StringDecoder.GetString(-1602810258) + ImpactContext.Receiver);
        _dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectedFromServer);
    }
}

/// <summary>
/// Keys every map by TargetType, so the same integer ID can be used independently by different
/// target types. A group type gets its three group maps together on its first AddToGroup, while the
/// value map is filled separately by SetValue.
/// </summary>
internal sealed class TargetLookupTable
{
    /// <summary>
    /// Map targetType-->damagableID-->objectID
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, int>> _registeredObjects =
        new Dictionary<TargetType, Dictionary<int, int>>(default(TargetTypeComparer));

    /// <summary>
    /// Map targetType-->objectID-->[damagableID...]
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, List<int>>> _registeredEffects =
        new Dictionary<TargetType, Dictionary<int, List<int>>>(default(TargetTypeComparer));

    /// <summary>
    /// Map targetType-->damagableID-->hitpoints
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, int>> _damagableMaxHitpoints =
        new Dictionary<TargetType, Dictionary<int, int>>(default(TargetTypeComparer));

    /// <summary>
    /// Map targetType-->damagableID-->objectID, kept after unregistering
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, int>> _registeredObjectsBackup =
        new Dictionary<TargetType, Dictionary<int, int>>(default(TargetTypeComparer));

    /// <summary>
    /// Creates the forward, reverse and backup maps for an unseen targetType all at once, so later
    /// indexer lookups on any of the three succeed whenever one exists. Adding the same damagableID
    /// twice to one objectID appends it twice to the member list. Moving it to a new objectID
    /// overwrites the forward and backup entries but leaves it in the old group's list.
    /// </summary>
    public void AddToGroup(TargetType targetType, int objectID, int damagableID)
    {
        Dictionary<int, int> registeredObjects;
        Dictionary<int, List<int>> effectsDict;
        //register objectID
        if (_registeredObjects.TryGetValue(targetType, out registeredObjects) == false)
        {
            var newRegisteredObjects = new Dictionary<int, int>();
            _registeredObjects[targetType] = newRegisteredObjects;
            registeredObjects = newRegisteredObjects;
            _registeredEffects[targetType] = new Dictionary<int, List<int>>();
            _registeredObjectsBackup[targetType] = new Dictionary<int, int>();
        }

        //Map destroyable -> registered object
        effectsDict = _registeredEffects[targetType];

        registeredObjects[damagableID] = objectID;
        // The backup is written on every add and is never cleared by RemoveGroup, which is what
        // lets GetSlot still answer for members of removed groups.
        _registeredObjectsBackup[targetType][damagableID] = objectID;

        //Check if effects dict contains key for structure
        if (effectsDict.ContainsKey(objectID) == false)
        {
            // The member list is created lazily per objectID. An objectID added under a second
            // damagableID reuses it, e.g. AddToGroup(t, 7, 100) then AddToGroup(t, 7, 101) leaves
            // list [100, 101] for object 7.
            effectsDict.Add(objectID, new List<int>());
        }

        //Map all effects with their respective damagable IDs
        effectsDict[objectID].Add(damagableID);
    }

    /// <summary>
    /// Requires that targetType and objectID were added before, since all three lookups use the
    /// indexer and throw KeyNotFoundException otherwise. Members disappear from the forward map,
    /// and the group from the reverse map, but the backup keeps them.
    /// </summary>
    public void RemoveGroup(TargetType targetType, int objectID)
    {
        var registeredEffects = _registeredEffects[targetType];
        var deregisteredObjects = _registeredObjects[targetType];
        List<int> effectIDs = registeredEffects[objectID];

        // Each member damagableID is removed from the forward map, so HasSlot turns false for it
        // afterwards while GetSlot still resolves it through the backup.
        foreach (var effectID in effectIDs)
        {
            deregisteredObjects.Remove(effectID);
        }

        registeredEffects.Remove(objectID);
    }

    /// <summary>
    /// Checks only the forward map, so IDs whose group was removed report false here even though
    /// GetSlot can still return their object ID.
    /// </summary>
    public bool HasSlot(TargetType targetType, int damagableID)
    {
        if (_registeredObjects.TryGetValue(targetType, out var _id))
        {
            return _id.ContainsKey(damagableID);
        }

        return false;
    }

    /// <summary>
    /// Returns a read-only view over the live list, so later AddToGroup calls for the same object
    /// show up through a view already handed out. An unknown type or object throws
    /// KeyNotFoundException.
    /// </summary>
    public IList<int> GetGroupMembers(TargetType targetType, int objectID)
    {
        return _registeredEffects[targetType][objectID].AsReadOnly();
    }

    /// <summary>
    /// The error is only logged when the ID is in neither map. An ID known only to the backup
    /// (its group removed) returns the slot kept there.
    /// </summary>
    public int GetSlot(TargetType targetType, int damagableID)
    {
        // Both inner lookups use the indexer, so a targetType never passed to AddToGroup throws
        // before anything is logged. When the ID is in neither map, the final backup lookup throws
        // after the error has been logged.
        if ((_registeredObjects[targetType].ContainsKey(damagableID) == false) &&
            (_registeredObjectsBackup[targetType].ContainsKey(damagableID) == false))
        {
            RemoteLogger.LogErrorWithDefaultContext(StringDecoder.GetString(-1602761356),
                damagableID.ToString(),
                UnityEngine.StackTraceUtility.ExtractStackTrace(),
                null);
        }

        // A slot removed by RemoveGroup is read from the backup.
        return _registeredObjects[targetType].TryGetValue(damagableID, out var slot) ? slot : _registeredObjectsBackup[targetType][damagableID];
    }

    /// <summary>
    /// Creates the inner map for a new targetType on first use and overwrites any earlier value for
    /// the same damagableID, so the last call wins.
    /// </summary>
    public void SetValue(TargetType targetType, int damagableID, int hitpoints)
    {
        Dictionary<int, int> damagableMaxHitpoints;
        if (_damagableMaxHitpoints.TryGetValue(targetType, out damagableMaxHitpoints) == false)
        {
            var newHitpoints = new Dictionary<int, int>();
            _damagableMaxHitpoints[targetType] = newHitpoints;
            damagableMaxHitpoints = newHitpoints;
        }

        damagableMaxHitpoints[damagableID] = hitpoints;
    }

    /// <summary>
    /// Throws KeyNotFoundException when either the type or the ID was never set. GetValueCount
    /// returns 0 instead for an unknown type.
    /// </summary>
    public int GetValue(TargetType targetType, int damagableID)
    {
        return _damagableMaxHitpoints[targetType][damagableID];
    }

    public int GetValueCount(TargetType targetType)
    {
        if (_damagableMaxHitpoints.TryGetValue(targetType, out var _trgt))
        {
            return _trgt.Count;
        }

        return 0;
    }

    /// <summary>
    /// LeftChild and RightChild use 1-based binary-heap numbering: value 3 has children 6 and 7,
    /// and value 1 has children 2 and 3. Results are plain int products.
    /// </summary>
    public static int LeftChild(int value)
    {
        return value * 2;
    }

    public static int RightChild(int value)
    {
        return (value * 2) + 1;
    }

    /// <summary>
    /// True only for the even child, e.g. IsLeftChildOf(3, 6) is true and IsLeftChildOf(3, 7) is
    /// false.
    /// </summary>
    public static bool IsLeftChildOf(int parent, int child)
    {
        return child == LeftChild(parent);
    }
}

internal sealed partial class LeagueBadgeTracker : Svelto.Context.IWaitForFrameworkInitialization
{
    /// <summary>
    /// Running count of placed cubes whose data marks them as league badges, incremented on create
    /// and decremented on destroy.
    /// </summary>
    private uint _forceStart;
    private CubeEventBus _injCubeFactory;
    private ICubeCatalog _injCubeCatalog;

    [Svelto.IoC.Inject]
    public CubeEventBus EventBus { private get { return _injCubeFactory; } set { _injCubeFactory = value; } }
    
    [Svelto.IoC.Inject]
    public ICubeCatalog CubeCatalog { private get {return _injCubeCatalog; } set { _injCubeCatalog = value; } }

    /// <summary>
    /// The create and destroy handlers are registered before ForceStartEquipLeagueFlow runs, so
    /// that call already sees a counter fed by bus events. Both injected properties must be set
    /// before the framework calls this.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        EventBus.AddCubeItemOnCreateEvent(BuildAndCountLeagueBadge);

        // The destroy handler is an inline lambda, so no reference to it is kept for a later
        // unsubscribe.
        EventBus.AddCubeItemOnDestroyEvent((Byte3 pos, CubeEventArgs cube) =>
        {
            if (cube.GetPlacedCube().GetCubeData().isALeagueBadge) _forceStart--;
        });

        ForceStartEquipLeagueFlow();
    }

    /// <summary>
    /// Any non-zero count reports true.
    /// </summary>
    public bool HasLeagueBadges()
    {
        return _forceStart != 0u;
    }

    /// <summary>
    /// Adapts the bus signature to the CubeEntity overload; the grid position is ignored.
    /// </summary>
    void BuildAndCountLeagueBadge(Byte3 pos, CubeEventArgs cube)
    {
        BuildAndCountLeagueBadge(cube.GetPlacedCube());
    }

    void BuildAndCountLeagueBadge(CubeEntity cube)
    {
        if (cube.GetCubeData().isALeagueBadge) _forceStart++;
    }
}

/// <summary>
/// Keeps two multicast delegates, one for detour-line pairs and one for ghost cubes. Add and Remove
/// change them under the instance lock that MethodImplOptions.Synchronized takes.
/// </summary>
internal sealed class GhostCubeEvents
{
    public UnityEngine.GameObject Target;
    /// <summary>
    /// Both delegates start as an empty anonymous delegate, so the Raise methods can invoke them
    /// with no null check even when nobody has subscribed.
    /// </summary>
    private Action<UnityEngine.GameObject, UnityEngine.GameObject> __onDetourLineCreated =
            delegate { };
    private Action<Mothership.GhostCube> __onGhostCubeCreated = delegate { };

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddPairHandler(Action<UnityEngine.GameObject, UnityEngine.GameObject> value)
    {
        this.__onDetourLineCreated += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemovePairHandler(Action<UnityEngine.GameObject, UnityEngine.GameObject> value)
    {
        this.__onDetourLineCreated -= value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCubeHandler(Action<Mothership.GhostCube> value)
    {
        this.__onGhostCubeCreated += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCubeHandler(Action<Mothership.GhostCube> value)
    {
        this.__onGhostCubeCreated -= value;
    }

    /// <summary>
    /// Pairs the given asset with whatever Target holds at the time of raising, which may be null
    /// if it was never assigned.
    /// </summary>
    public void RaisePairEvent(UnityEngine.GameObject asset)
    {
        this.__onDetourLineCreated(asset, this.Target);
    }

    public void RaiseCubeEvent(Mothership.GhostCube cube)
    {
        __onGhostCubeCreated(cube);
    }
}
