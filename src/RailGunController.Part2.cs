/// <summary>
/// The charge cycle of the local player's rail guns, and what the crosshair shows of it.
/// </summary>
internal partial class RailGunController : bqu
{
    /// <summary>
    /// The rails are busy from the moment they start charging until they are idle again.
    /// </summary>
    public bool aank()
    {
        return _rail_state != ChargeState.Idle;
    }

    /// <summary>
    /// A volley is charged, fired from or waiting out the fire delay between its shots.
    /// </summary>
    public bool aanl()
    {
        return _rail_state == ChargeState.Charged || _rail_state == ChargeState.Cooldown;
    }

    /// <summary>
    /// Idle until charging starts; each rail charges in turn; Charged once the volley is ready;
    /// Cooldown for the fire delay after a rail fires while others stay charged.
    /// </summary>
    internal enum ChargeState
    {
        Idle,
        Charging,
        Charged,
        Cooldown
    }
}
