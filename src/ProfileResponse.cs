/// <summary>
/// The player's profile as the server sends it.
/// </summary>
internal sealed class ProfileResponse
{
    public readonly string name;

    public ProfileResponse(string name)
    {
        this.name = name;
    }
}
