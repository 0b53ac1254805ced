/// <summary>
/// The other half of ProgressTracker: the first count.
/// </summary>
internal sealed partial class ProgressTracker
{
    /// <summary>
    /// When the first machine is loaded the totals are counted afresh from its cubes, and every
    /// listener hears them once.
    /// </summary>
    private void __na4b113de5180384c0d426fb2()
    {
        totalValue = 0;
        totalUnits = 0;
        foreach (CubeEntity cube in ConfigProvider.GetReplacementBlocks())
        {
            AddCubeTotals(cube);
        }
        progressChanged((float) totalValue, totalUnits);
    }
}
