/// <summary>
/// The player's preferences as the profile holds them. Nothing in this part loads them: they
/// keep their defaults.
/// </summary>
internal sealed class Preferences
{
    private bool _ksb;

    public bool ksb()
    {
        return _ksb;
    }
}
