using System.Collections.Generic;

/// <summary>
/// The balances (soft, then hard currency) and the amounts the server returned by id.
/// </summary>
internal sealed class BalanceAnswer
{
    public readonly uint[] balances;

    public readonly Dictionary<uint, uint> amounts;

    public BalanceAnswer(uint[] balances, Dictionary<uint, uint> amounts)
    {
        this.balances = balances;
        this.amounts = amounts;
    }
}
