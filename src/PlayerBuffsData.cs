/// <summary>
/// A player's buffs: what the player's damage is multiplied by (1 changes nothing).
/// </summary>
internal sealed class PlayerBuffsData
{
    public float damageBuff = 1f;
}
