using System;
using UnityEngine;

/// <summary>
/// The cube selector: the cube picked in it is the one the builder holds.
/// </summary>
internal sealed class CubeSelectorController : GarageScreen, ICubeHolder
{
    public event Action<CubeTypeID> OnCubeSelectedChanged = delegate { };

    public CubeSelectorController(GameObject panel) : base(panel)
    {
    }

    public override GuiScreens GetGuiScreen()
    {
        return GuiScreens.CubeSelector;
    }

    public void SelectCube(CubeTypeID cubeType)
    {
        OnCubeSelectedChanged(cubeType);
    }
}
