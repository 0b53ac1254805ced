using System.Collections.Generic;

/// <summary>
/// Finds the calculator that serves a level.
/// </summary>
internal static class ItemResolver
{
    /// <summary>
    /// The calculator keyed by the level, or null when none is.
    /// </summary>
    public static ScaledValueCalculator lux(List<ScaledValueCalculator> calculators, uint level)
    {
        return calculators.Find(calculator => calculator.GetKey() == level);
    }
}
