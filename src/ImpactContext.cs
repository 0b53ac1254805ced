using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's shared context: the state of the connection to the game server, the client's
/// player on it, and the battle's players by name.
/// </summary>
internal static class ImpactContext
{
    private static readonly Dictionary<string, MachineRecord> _players = new Dictionary<string, MachineRecord>();

    public static NetworkPeerType Connection
    {
        get { return Network.peerType; }
    }

    public static NetworkPlayer Receiver
    {
        get { return Network.player; }
    }

    /// <summary>
    /// A player added again under the same name replaces the earlier record.
    /// </summary>
    public static void Add(MachineRecord record, string name)
    {
        _players[name] = record;
    }

    /// <summary>
    /// The battle's clock: when a hit lands, by the frame loop's time.
    /// </summary>
    public static float CurrentTime()
    {
        return Time.time;
    }

    public static Dictionary<string, MachineRecord> xpx()
    {
        return _players;
    }
}
