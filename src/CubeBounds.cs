/// <summary>
/// The first (adgk) and last (adgl) grid cell a cube covers. A new one is empty, so the first cell
/// it takes in sets both.
/// </summary>
internal sealed class CubeBounds
{
    public Int3 adgk = new Int3(int.MaxValue, int.MaxValue, int.MaxValue);
    public Int3 adgl = new Int3(int.MinValue, int.MinValue, int.MinValue);

    public CubeBounds()
    {
    }

    public CubeBounds(CubeBounds other)
    {
        adgk = other.adgk;
        adgl = other.adgl;
    }
}
