using System.Collections.Generic;

/// <summary>
/// One hit on one cube: the machine that owns the cube, the cube's cell, the damage and whether
/// the hit is drawn (sent as the top bit beside the damage).
/// </summary>
internal struct BeamHit
{
    public int ownerID;
    public Byte3 chunkBlockIndex;
    public int damage;
    public bool hitFrame;

    /// <summary>
    /// Adds one drawn hit per cube of the owner's to the list, in the table's order, the cube's
    /// amount as the hit's.
    /// </summary>
    public static void AddAll(int ownerId, Dictionary<CubeEntity, int> amounts, List<BeamHit> hits)
    {
        foreach (KeyValuePair<CubeEntity, int> entry in amounts)
        {
            BeamHit hit = new BeamHit();
            hit.ownerID = ownerId;
            hit.chunkBlockIndex = entry.Key.GridPosition;
            hit.damage = entry.Value;
            hit.hitFrame = true;
            hits.Add(hit);
        }
    }
}
