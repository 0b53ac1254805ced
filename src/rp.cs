using System;

/// <summary>
/// The build meter: the value and unit totals of the machine being built.
/// </summary>
internal interface rp
{
    void AddProgressListener(Action<float, uint> listener);

    void RemoveProgressListener(Action<float, uint> listener);

    void GetProjectedTotals(CubeTypeID cubeType, out float projectedValue, out uint projectedUnits);
}
