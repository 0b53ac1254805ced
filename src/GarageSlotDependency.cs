using System.Collections.Generic;

/// <summary>
/// One garage slot as the server lists it.
/// </summary>
internal sealed class GarageSlotDependency
{
    public readonly uint garageSlot;
    public string name;
    public uint robotTier;
    public uint numberCubes;
    public bool canBeRewarded;
    public uint crfId;
    public bool canBeRated;
    /// <summary>
    /// Cube type id to the number of cubes of that type.
    /// </summary>
    public Dictionary<uint, uint> sunkCubes;
    public RobotClass roboClass;
    public UniqueSlotIdentifier uniqueSlotId;
    public uint remoteThumbnailVersionNumber;
    public float robotRanking;

    public GarageSlotDependency(uint garageSlot)
    {
        this.garageSlot = garageSlot;
    }
}
