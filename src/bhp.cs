/// <summary>
/// A machine's weapon manager as its weapons ask it: whether a weapon may fire now, and how far
/// the next shot has charged (0 to 1).
/// </summary>
internal interface bhp
{
    bool CanFire(ActionContext context);
    float GetChargeProgress();
}
