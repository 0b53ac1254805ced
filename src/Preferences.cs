/// <summary>
/// The player's preferences as the profile holds them.
/// </summary>
internal sealed class Preferences
{
    private bool _ksb;

    public bool ksb()
    {
        return _ksb;
    }
}
