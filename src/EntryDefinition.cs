/// <summary>
/// Passes every constructor argument unchanged to AquaData and adds no members or behaviour of its
/// own.
/// </summary>
internal sealed class EntryDefinition : AquaData
{
    public EntryDefinition(string name, int id, bool air, bool water, bool training, bool video, string prefabName, bool infinite, LabelKey labelKey, int magAmmo, bool garbageItem) : base(name, id, air, water, training, video, prefabName, infinite, labelKey, magAmmo, garbageItem)
    {
    }
}
