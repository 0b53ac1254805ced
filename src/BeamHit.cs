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
}
