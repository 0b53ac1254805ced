/// <summary>
/// Flags and text used to show an item; every field starts at its default.
/// </summary>
internal sealed class DisplayOptions
{
    public bool isEnabled;

    public bool isVisible;

    public bool isLocked;

    public bool isSelected;

    public bool isHighlighted;

    public string title;

    public string description;

    public bool isFavorite;
}
