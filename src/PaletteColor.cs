using UnityEngine;

/// <summary>
/// One colour of the palette cubes are painted from.
/// </summary>
internal sealed class PaletteColor
{
    public Color diffuse;

    public PaletteColor(Color diffuse)
    {
        this.diffuse = diffuse;
    }
}
