/// <summary>
/// Defaults apply to fields that are not set: health 25, range 90, Index 0 and locked.
/// </summary>
internal sealed class RobotBuildConfig
{
    public RobotBuildConfig()
    {
    }

    public int Index;
    public string DefaultName = StringDecoder.GetString(-1602876724);
    public float Health = 25f;
    public float Range = 90f;
    public bool IsUnlocked;
    public RobotClass Model;
    public MachineAI Chassis;
    public WeaponCategory Category;
}
