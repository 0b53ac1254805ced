using System.Collections.Generic;

/// <summary>
/// The colours a cube's palette index picks from. An index past the last colour throws
/// ArgumentOutOfRangeException.
/// </summary>
internal sealed class ColorPaletteData
{
    private readonly List<PaletteColor> _colors;

    public ColorPaletteData(List<PaletteColor> colors)
    {
        _colors = colors;
    }

    public PaletteColor this[int index]
    {
        get { return _colors[index]; }
    }
}
