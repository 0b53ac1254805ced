using UnityEngine;

/// <summary>
/// The tech tree: the cubes the player can research.
/// </summary>
internal sealed class TechTreeController : GarageScreen
{
    public TechTreeController(GameObject panel) : base(panel)
    {
    }

    public override GuiScreens GetGuiScreen()
    {
        return GuiScreens.TechTree;
    }
}
