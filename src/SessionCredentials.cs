/// <summary>
/// The two session credentials the server checks.
/// </summary>
internal sealed class SessionCredentials
{
    public string upf;

    public string upg;
}
