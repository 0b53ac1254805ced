/// <summary>
/// What the current session knows about the player. Nothing in this part sets it: its flags
/// keep their defaults.
/// </summary>
internal sealed class SessionStore
{
    private bool _firstFlag;
    private bool _secondFlag;
    private bool _sessionFlag;

    public void __nedce15c7672d6cc9ed257ece(out bool firstFlag, out bool secondFlag)
    {
        firstFlag = _firstFlag;
        secondFlag = _secondFlag;
    }

    public bool __n8f2c732a5c60d12af00a9208()
    {
        return _sessionFlag;
    }
}
