/*
 * Holds a list of ScaledValueCalculator items; the list stays null until assigned.
 */
using System.Collections.Generic;

internal sealed class ItemContainer
{
    public List<ScaledValueCalculator> items;
}
