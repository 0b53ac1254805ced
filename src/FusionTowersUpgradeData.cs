/// <summary>
/// The two values of one fusion tower upgrade level.
/// </summary>
internal sealed class FusionTowersUpgradeData
{
    public readonly float firstValue;

    public readonly float secondValue;

    public FusionTowersUpgradeData(float firstValue, float secondValue)
    {
        this.firstValue = firstValue;
        this.secondValue = secondValue;
    }

    public FusionTowersUpgradeData(FusionTowersUpgradeData other) : this(other.firstValue, other.secondValue)
    {
    }
}
