using System;

/// <summary>
/// This frame's value of each building input axis (0 when idle).
/// </summary>
internal sealed class InputEditingData
{
    private readonly float[] _axes = new float[Enum.GetValues(typeof(EditingInputAxis)).Length];

    public float this[EditingInputAxis axis]
    {
        get { return _axes[(int)axis]; }
        set { _axes[(int)axis] = value; }
    }
}
