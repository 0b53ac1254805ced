/// <summary>
/// A part of a player's machine that takes the player's buffs: it names its player and is handed
/// the buffs.
/// </summary>
internal interface ny
{
    void __n0b3c9bb06f3ecb5936e687a1(PlayerBuffsData buffs);

    int __neb8d054149ba58622b82da11();
}
