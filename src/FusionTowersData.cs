using System.Collections.Generic;

/// <summary>
/// The fusion tower settings: the minutes the update bonus runs from and to, and the upgrade data
/// by level.
/// </summary>
internal sealed class FusionTowersData
{
    public readonly float updateBonusFromMinute;

    public readonly float updateBonusToMinute;

    public readonly Dictionary<uint, FusionTowersUpgradeData> upgradeData;

    public FusionTowersData(float updateBonusFromMinute, float updateBonusToMinute, Dictionary<uint, FusionTowersUpgradeData> upgradeData)
    {
        this.updateBonusFromMinute = updateBonusFromMinute;
        this.updateBonusToMinute = updateBonusToMinute;
        this.upgradeData = upgradeData;
    }
}
