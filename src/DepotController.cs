using UnityEngine;

/// <summary>
/// The depot: the cubes the player owns.
/// </summary>
internal sealed class DepotController : GarageScreen
{
    public DepotController(GameObject panel) : base(panel)
    {
    }

    public override GuiScreens GetGuiScreen()
    {
        return GuiScreens.Depot;
    }
}
