using System;
using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// Battle events about destruction: a kill (attacker, target), a player destroyed (the player, and
/// the one it is then shown), a point for the opponents, a reset of the round, cubes destroyed on
/// a target (its id, the cubes, and whether the target is finished) and a shooter's batch on a
/// target.
/// </summary>
internal sealed class CubeDestructionService : IHitNotifier
{
    private readonly Dictionary<int, string> _players = new Dictionary<int, string>();
    private Action<int, FasterList<CubeEntity>, bool> _cubesDestroyed = delegate { };
    private Action<int, int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> _hit = delegate { };
    private Action<int, int> _kill = delegate { };
    private Action<int, int> _playerDestroyed = delegate { };
    private Action _opponentScored = delegate { };
    private Action _reset = delegate { };

    public void kxt(Action<int, int> listener)
    {
        _kill += listener;
    }

    public void kxu(Action<int, int> listener)
    {
        _kill -= listener;
    }

    public void kyh(Action listener)
    {
        _opponentScored += listener;
    }

    public void kyi(Action listener)
    {
        _opponentScored -= listener;
    }

    public void AddPlayerDestroyedListener(Action<int, int> listener)
    {
        _playerDestroyed += listener;
    }

    public void RemovePlayerDestroyedListener(Action<int, int> listener)
    {
        _playerDestroyed -= listener;
    }

    public void AddResetListener(Action listener)
    {
        _reset += listener;
    }

    public void RemoveResetListener(Action listener)
    {
        _reset -= listener;
    }

    public void RaiseKill(int attackerId, int targetId)
    {
        _kill(attackerId, targetId);
    }

    public void RaisePlayerDestroyed(int playerId, int targetId)
    {
        _playerDestroyed(playerId, targetId);
    }

    public void RaiseOpponentScored()
    {
        _opponentScored();
    }

    public void RaiseReset()
    {
        _reset();
    }

    public void AddDamageListener(Action<int, FasterList<CubeEntity>, bool> listener)
    {
        _cubesDestroyed += listener;
    }

    public void RemoveDamageListener(Action<int, FasterList<CubeEntity>, bool> listener)
    {
        _cubesDestroyed -= listener;
    }

    public void AddHitListener(Action<int, int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> listener)
    {
        _hit += listener;
    }

    public void RemoveHitListener(Action<int, int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> listener)
    {
        _hit -= listener;
    }

    /// <summary>
    /// From now on the cubes destroyed on this player's machine are reported.
    /// </summary>
    public void RegisterPlayer(int playerId, string name, FactoryRegistry machines)
    {
        _players[playerId] = name;
    }

    /// <summary>
    /// Bases and towers are always reported, a player's machine once it is registered.
    /// </summary>
    public void OnCubesDestroyed(ref DestructionContext context)
    {
        if (context.ctype == TargetType.Player && !_players.ContainsKey(context.cubeCollectionOwnerID))
        {
            return;
        }
        _cubesDestroyed(context.cubeCollectionOwnerID, context.ctvcBlocks, context.isSelfShrink);
        // A player's machine that the run finished is its shooter's kill, and the player is then
        // shown its killer.
        if (context.ctype == TargetType.Player && context.isSelfShrink)
        {
            RaiseKill(context.localIDContext, context.cubeCollectionOwnerIDRef);
            RaisePlayerDestroyed(context.cubeCollectionOwnerIDRef, context.localIDContext);
        }
    }

    public void gij(int shooterId, int targetSlot, FasterList<CubeEntity> rebuiltCubes, FasterList<CubeEntity> changedCubes, TargetType shooterType)
    {
        _hit(shooterId, targetSlot, rebuiltCubes, changedCubes, shooterType);
    }
}
