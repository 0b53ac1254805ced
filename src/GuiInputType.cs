/// <summary>
/// How a screen is asked for: Toggle closes it when it is already open, Show always opens it.
/// </summary>
internal enum GuiInputType
{
    Toggle,
    Show
}
