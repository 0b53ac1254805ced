using System;
using UnityEngine;

/// <summary>
/// A screen of the garage: a panel the router opens and closes, which tells its shown listeners
/// each time it opens.
/// </summary>
internal abstract class GarageScreen : PanelScreen
{
    private Action _onShown = delegate { };

    protected GarageScreen(GameObject panel) : base(panel)
    {
    }

    public void AddShownListener(Action listener)
    {
        _onShown += listener;
    }

    public void RemoveShownListener(Action listener)
    {
        _onShown -= listener;
    }

    public override ActivationResult Show()
    {
        base.Show();
        _onShown();
        return ActivationResult.Success;
    }
}
