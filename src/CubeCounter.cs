/// <summary>
/// Counts the cubes destroyed in the battle; a won or lost battle and an error dialogue start
/// the count again.
/// </summary>
internal sealed class CubeCounter
{
    private int _count;

    public void Add(int cubes)
    {
        _count += cubes;
    }

    public int GetCount()
    {
        return _count;
    }

    public void Reset()
    {
        _count = 0;
    }
}
