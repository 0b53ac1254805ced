using UnityEngine;

/// <summary>
/// The garage screen: its panel is the garage view, which loads the slots each time it shows.
/// </summary>
internal sealed class GarageController : GarageScreen
{
    public GarageController(GameObject panel) : base(panel)
    {
    }

    public override GuiScreens GetGuiScreen()
    {
        return GuiScreens.Garage;
    }
}
