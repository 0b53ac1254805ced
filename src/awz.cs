/// <summary>
/// The XP bonus the player has (a premium benefit): ueh tells whether one is active, udz its
/// percentage. None is active until one is given.
/// </summary>
internal sealed class awz
{
    private float _percent;

    public void SetBonus(float percent)
    {
        _percent = percent;
    }

    public bool ueh()
    {
        return _percent > 0f;
    }

    public float udz()
    {
        return _percent;
    }
}
