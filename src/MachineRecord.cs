/// <summary>
/// A player of the battle with the machine it brings: its name, team, session id (its id in the
/// battle), its machine's weapon category and class, and the icon it chose.
/// </summary>
internal sealed class MachineRecord
{
    public string rawName;
    public int team;
    public WeaponCategory category;
    public RobotClass model;
    public string iconSelected;
    private readonly uint _sessionId;

    public MachineRecord(string rawName, WeaponCategory category, uint sessionId, RobotClass model)
    {
        this.rawName = rawName;
        this.category = category;
        _sessionId = sessionId;
        this.model = model;
    }

    public uint GetSessionId()
    {
        return _sessionId;
    }

    public string GetPlayerIconSelected()
    {
        return iconSelected;
    }
}
