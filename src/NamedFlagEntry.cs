/// <summary>
/// A named on/off entry that never shows a banner.
/// </summary>
internal sealed class NamedFlagEntry : bek
{
    public readonly bool Enabled;

    public NamedFlagEntry(string name, bool enabled) : base(name)
    {
        Enabled = enabled;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool ShowsBanner()
    {
        return false;
    }
}
