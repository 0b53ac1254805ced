using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Loads the cube colour palette from the game server: the reply holds the number of colours,
/// then each colour's red, green and blue.
/// </summary>
internal sealed class ColorLoadRequest : PlayerIOAnswerTask<ColorPaletteData>
{
    public ColorLoadRequest() : base("Colour palette", "The colour palette could not be loaded.")
    {
    }

    protected override Message CreateRequestMessage()
    {
        return Message.Create("GetColorPalette");
    }

    protected override void ProcessResponse(Message message)
    {
        uint count = message.GetUInt(0);
        List<PaletteColor> colors = new List<PaletteColor>((int)count);
        for (uint i = 0; i < count; i++)
        {
            uint at = 1 + i * 3;
            colors.Add(new PaletteColor(new Color(message.GetFloat(at), message.GetFloat(at + 1), message.GetFloat(at + 2))));
        }
        Answer(new ColorPaletteData(colors));
    }
}
