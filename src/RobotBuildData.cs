/*
 * Plain mutable record of a robot's id, model, mass, slots, weapon, class and locked flag.
 */
using PlayerIOClient;

internal sealed class RobotBuildData
{
    public uint Id;
    public MachineModel Model;
    public uint Mass;
    public uint Slots;
    public WeaponCategory Weapon;
    public RobotClass RobotType;
    public bool IsLocked;
}
