/// <summary>
/// The player id a request selects.
/// </summary>
internal sealed class PlayerIdData
{
    private readonly uint _id;

    public PlayerIdData(uint id)
    {
        _id = id;
    }

    public uint kgz()
    {
        return _id;
    }
}
