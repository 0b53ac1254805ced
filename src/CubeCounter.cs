/// <summary>
/// Counts the cubes destroyed in the battle; the count starts again when the battle ends.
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
