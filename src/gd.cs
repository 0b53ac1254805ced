/// <summary>
/// The cube database version.
/// </summary>
internal sealed class gd
{
    public readonly float version;

    public gd(float version)
    {
        this.version = version;
    }

    public gd(gd other) : this(other.version)
    {
    }
}
