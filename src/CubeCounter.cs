/// <summary>
/// Counts the cubes of the round; a won or lost round and an error dialogue start it over.
/// </summary>
internal sealed class CubeCounter
{
    private int _count;

    public void Reset()
    {
        _count = 0;
    }
}
