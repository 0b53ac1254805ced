/// <summary>
/// What the session keeps of one garage slot: its name, robot class, robot tier and unique id.
/// </summary>
internal sealed class GarageSlotData
{
    public string name;
    public RobotClass roboclass;
    public uint robotTier;
    public UniqueSlotIdentifier uniqueId;
}
