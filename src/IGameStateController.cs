/// <summary>
/// A machine's weapon manager as the crosshair reads it: the heat built up, the weapons' level and
/// the slot of the weapon in use.
/// </summary>
internal interface IGameStateController
{
    float GetTimeElapsed();
    int GetMaxScore();
    int GetRoundIndex();
}
