/// <summary>
/// The panel of the buy-premium screen.
/// </summary>
internal sealed class BuyPremiumView : PanelView
{
}
