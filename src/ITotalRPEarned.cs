using System;

/// <summary>
/// The player's total research points earned, loaded once and then kept up to date.
/// </summary>
internal interface ITotalRPEarned
{
    void OnTotalRPEarnedLoaded(Action<uint> onLoaded);

    void OnTotalRPEarnedChanged(Action<uint> onChanged);

    void UpdateTotalRPEarned(uint newTotalRP);

    void ChangeTotalRPEarned(int change);
}
