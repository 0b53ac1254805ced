/// <summary>
/// A garage slot and the name it is to get.
/// </summary>
internal sealed class PlayerNameData
{
    /// <summary>
    /// The slot.
    /// </summary>
    public readonly uint czg;

    /// <summary>
    /// The new name.
    /// </summary>
    public readonly string czh;

    public PlayerNameData(uint slot, string name)
    {
        czg = slot;
        czh = name;
    }
}
