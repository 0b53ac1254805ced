using System;

/// <summary>
/// Cube purchases: the purchase listeners hear of each purchase the store has been paid for. No
/// store runs in this build, so a purchase stays unpaid and nobody hears of it.
/// </summary>
internal sealed class PurchaseController
{
    private Action _onPurchase = delegate { };

    public void AddPurchaseListener(Action listener)
    {
        _onPurchase += listener;
    }

    public void RemovePurchaseListener(Action listener)
    {
        _onPurchase -= listener;
    }

    /// <summary>
    /// The store's answer that a cube purchase is paid.
    /// </summary>
    public void PurchaseCompleted()
    {
        _onPurchase();
    }
}
