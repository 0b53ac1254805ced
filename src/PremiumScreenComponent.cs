/*
 * Controls the premium purchase screen: Show and Close pass through to the view, and each Show
 * then notifies the shown listeners. The screen reports itself as persistent and non-modal, with a
 * full-screen top bar style. Listeners are added and removed under MethodImplOptions.Synchronized,
 * which locks on the instance.
 */
using Svelto.ES.Legacy;

internal sealed class PremiumScreenComponent : ScreenController, IComponent
{
    public BuyPremiumView view;

    System.Action onShowChanged;

    public PremiumScreenComponent()
    {
        // The empty delegate keeps onShowChanged non-null, so Show can invoke it without a check
        // even when no listener is attached.
        onShowChanged = delegate {};
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddShownListener(System.Action value)
    {
        onShowChanged += value;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveShownListener(System.Action value)
    {
        onShowChanged -= value;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.BuyPremium;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public bool IsPersistent()
    {
        return true;
    }

    public bool IsModal()
    {
        return false;
    }


    public void SetActive(bool thisLayoutWasHiddenByNewLayout)
    {
    }

    /// <summary>
    /// Listeners run after the view is shown, and the result reports success whatever they do.
    /// </summary>
    public ActivationResult Show()
    {
        view.Show();
        onShowChanged();

        return ActivationResult.Success;
    }
    public bool Close()
    {
        view.Hide();

        return true;
    }
    public bool IsOpen()
    {
        // Without an assigned view the screen counts as closed; Show and Close use the view
        // without this check.
        if (view == null)
        { return false; }

        return view.IsActive();
    }
}
