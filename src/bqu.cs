/// <summary>
/// What a crosshair shows of the machine's rail guns: the charge of the rail charging (0 to 1),
/// the shots charged, the rails there are, whether the rails are busy (aank: charging or charged)
/// and whether a volley is charged (aanl).
/// </summary>
internal interface bqu
{
    float GetChargeFraction();
    int GetAvailableShots();
    int GetTargetCount();
    bool aank();
    bool aanl();
}
