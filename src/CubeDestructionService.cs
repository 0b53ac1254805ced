using System;

/// <summary>
/// Battle events about destruction: a kill (attacker, target), a player destroyed (the player, and
/// the one it is then shown), a point for the opponents, and a reset of the round.
/// </summary>
internal sealed class CubeDestructionService
{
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
}
