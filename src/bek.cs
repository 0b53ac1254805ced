/// <summary>
/// An entry of the chat: its text, and whether it shows a banner.
/// </summary>
internal abstract class bek
{
    public readonly string text;

    protected bek(string text)
    {
        this.text = text;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual bool ShowsBanner()
    {
        return true;
    }
}
