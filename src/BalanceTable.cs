/*
 * Wraps the caller's cube-type-to-Balance dictionary itself, not a copy.
 */
using System.Collections.Generic;

sealed class BalanceTable
{
    public Dictionary<CubeTypeID, Balance> balances;

    public BalanceTable(Dictionary<CubeTypeID, Balance> cubeTypesAndHabs)
    {
        this.balances = cubeTypesAndHabs;
    }
}
