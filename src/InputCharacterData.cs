using System;

/// <summary>
/// This frame's value of each character input axis (0 when idle).
/// </summary>
internal sealed class InputCharacterData
{
    private readonly float[] _axes = new float[Enum.GetValues(typeof(CharacterInputAxis)).Length];

    public float this[CharacterInputAxis axis]
    {
        get { return _axes[(int)axis]; }
        set { _axes[(int)axis] = value; }
    }
}
