/// <summary>
/// How a weapon's spread grows and recovers: the spread at rest, the degrees that movement and
/// repeated fire can add, the speeds and turn rates (radians per second) that start adding them,
/// and the times they take to build up and fall back.
/// </summary>
[System.Serializable]
internal sealed class WeaponAccuracy
{
    public float BaseInAccuracyDegrees;
    public float MovementInAccuracyDegrees;
    public float MovementInAccuracyDecayTime;
    public float MovementInAccuracyRecoveryTime;
    public float MovementMinThresholdSpeed;
    public float MovementMaxThresholdSpeed;
    public float RepeatFireInAccuracyTotalDegrees;
    public float RepeatFireInAccuracyDecayTime;
    public float RepeatFireInAccuracyRecoveryTime;
    public float FireInstantAccuracyDecayDegrees;
    public float QuickRotationInAccuracyDecayTime;
    public float SlowRotationInAccuracyDecayTime;
    public float GunRotationThresholdSlow;
    public float GunRotationThresholdFast;
}
